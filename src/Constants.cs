using UnityEngine;

/// <summary>
/// The settings screen's switches. A pref of 0 or unset means on, the rule move.cs uses for "sound".
/// </summary>
public static class Constants
{
    public static bool isSoundOn()
    {
        return PlayerPrefs.GetInt("sound", 0) == 0;
    }

    public static bool isMusicOn()
    {
        return PlayerPrefs.GetInt("music", 0) == 0;
    }
}
