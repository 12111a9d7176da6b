/*
 * Backs a quit-confirmation panel. Yes exits the application, No removes the panel and frees
 * unreferenced assets, and the other buttons open store pages.
 */
using UnityEngine;

public class QuitUIController : MonoBehaviour
{

    public AudioClip clickClip;

    // Use this for initialization
    void Start()
    {
    }

    public void YesPressed()
    {
        Application.Quit();
	}

    public void NoPressed()
    {
        Destroy(this.gameObject);

        // The main menu builds this panel from Resources, so unloading unused assets after
        // removing it can release what it loaded.
        Resources.UnloadUnusedAssets();
    }

    public void MoreGamesPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
    }

    public void RateUsPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.thisgame");
    }

    public void Game1Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gameone");
    }

    public void Game2Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gametwo");
    }

    public void Game3Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gamethree");
    }
}
