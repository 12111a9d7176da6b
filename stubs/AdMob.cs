// A plain stand-in for the AdMob plugin's object that the menu finds by tag "Admob", not the plugin:
// it shows no ad, but prints and counts each interstitial it is asked for.
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public int interstitialsShown;

    void ShowInterstitial()
    {
        interstitialsShown++;
        Engine.Log("admob: interstitial");
    }
}
