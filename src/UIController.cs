/*
 * Holds the GamePlay screens and labels wired in by the host, and turns each on or off or rewrites
 * its text on request. Each method touches a single field, so calling it before that field is set
 * throws a NullReferenceException.
 */
using UnityEngine;

/// <summary>
/// The GamePlay screens and labels that SceneController drives.
/// </summary>
public class UIController : MonoBehaviour
{
    public GameObject loading;
    public GameObject[] controls;
    public UILabel timeLabel;
    public UILabel rescuedLabel;
    public GameObject levelCompleteUI;
    public GameObject gameOverUI;
    public GameObject gameOverControls;

    public void hideLoading()
    {
        loading.SetActive(false);
    }

    /// <summary>Shows the control groups that HideController hides.</summary>
    public void showControls()
    {
        foreach (GameObject group in controls)
            group.SetActive(true);
    }

    public void setTime(string time)
    {
        timeLabel.text = time;
    }

    public void setRescuedVal(int percent)
    {
        // An int of 7 shows as 7%; no rounding is done here.
        rescuedLabel.text = percent + "%";
    }

    public void ShowLevelCompleteUI()
    {
        levelCompleteUI.SetActive(true);
    }

    public void ShowGameOverUI()
    {
        gameOverUI.SetActive(true);
    }

    public void HideGameOverControls()
    {
        gameOverControls.SetActive(false);
    }
}
