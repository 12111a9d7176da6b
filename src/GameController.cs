using UnityEngine;

/// <summary>
/// Carries the level chosen in the mission selection into GamePlay, so it is kept across scene loads.
/// </summary>
public class GameController : MonoBehaviour
{
    public SceneController sceneContoller;

    /// <summary>1-based, as SceneController reads it.</summary>
    public int SelectedLevel = 1;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
