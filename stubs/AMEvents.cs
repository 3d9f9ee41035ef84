// Stand-in for the ad SDK: the automatic interstitial flag, the app-inactive call, and the
// interstitial impression event, raised when the stand-in shows an interstitial on a call.
using System;
using UnityEngine;

namespace AMEvents
{
    public class AMEvents
    {
        public static bool ccAutoInterstitial = true;
        public static void OnApplicationInactive() { Debug.Log("Ads: application inactive"); }
    }

    public class Ad
    {
        public class Interstitial
        {
            public static event Action Impression;

            public static void Show()
            {
                Debug.Log("Ads: interstitial shown");
                Impression?.Invoke();
            }
        }
    }
}
