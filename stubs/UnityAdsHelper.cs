// Stand-in for the Unity Ads service and its helper: always supported and initialized, and an
// ad that is shown is watched to the end, so its finish callback runs. Nothing is fetched.
using System;
using UnityEngine;

public static class UnityAdsHelper
{
    public static bool isSupported { get { return true; } }
    public static bool isInitialized { get { return true; } }
    public static bool isShowing { get; private set; }

    public static void ShowAd(string zoneID = null, Action handleFinished = null, Action handleSkipped = null, Action handleFailed = null, Action onContinue = null)
    {
        isShowing = true;
        Host.AdsShown++;
        Debug.Log("Ad shown (stand-in)");
        isShowing = false;
        if (handleFinished != null)
        {
            handleFinished();
        }
        if (onContinue != null)
        {
            onContinue();
        }
    }
}
