// A plain stand-in for the Heyzap ad SDK, not the SDK: it shows no ads, and records and prints its start.
using UnityEngine;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;

    public static void start(string publisherId, int options) => Engine.Log("heyzap: start " + publisherId);
}
