// Stand-in for the FancyMob ad and analytics SDK (not available here). The service is on unless
// env ADS_OFF=1; while it is on every ad is available; a rewarded video is watched to the end and
// reports success on the next frame; interstitial, full-screen, banner and splash ads only log.
using System;
using System.Collections;
using UnityEngine;

public static class FancyMob
{
    static bool On
    {
        get { return Environment.GetEnvironmentVariable("ADS_OFF") != "1"; }
    }

    public static void Init(Action initialized)
    {
        Debug.Log("[FancyMob] init, service " + (On ? "on" : "off"));
        NextFrame.Add(initialized);
    }

    public static bool IsAdsServiceEnabled()
    {
        return On;
    }

    public static bool IsAnalyticsEnabled()
    {
        return On;
    }

    public static void TrackCustomEvent(string eventName)
    {
        Debug.Log("[FancyMob] event " + eventName);
    }

    public static bool IsRewardedVdieoAdAvailable(int placement = 0)
    {
        return On;
    }

    public static bool IsInterstitialAdAvailable()
    {
        return On;
    }

    public static bool IsFullscreenVideoAdAvailable()
    {
        return On;
    }

    public static bool IsBannerAdAvailable()
    {
        return On;
    }

    public static bool IsSplashAdAvailable()
    {
        return On;
    }

    public static void ShowRewardedVideoAd(int placement, Action<bool> finished)
    {
        bool watched = On;
        Debug.Log("[FancyMob] rewarded video " + placement + (watched ? " watched" : " not shown: service off"));
        NextFrame.Add(() => finished(watched));
    }

    // The callers pass no callbacks to the ads below; the stand-in shows nothing and only logs.
    public static void ShowInterstitialAd(Action closed = null)
    {
        Debug.Log("[FancyMob] interstitial ad");
    }

    public static void ShowFullscreenVideoAd()
    {
        Debug.Log("[FancyMob] full-screen video ad");
    }

    public static void ShowBannerAd(bool top, Action shown = null, Action failed = null)
    {
        Debug.Log("[FancyMob] banner ad, position flag " + top);
    }

    public static void HideBannerAd()
    {
        Debug.Log("[FancyMob] banner hidden");
    }

    public static void ShowSplashAd(Action closed = null, bool withLogo = false)
    {
        Debug.Log("[FancyMob] splash ad");
    }
}

namespace Fancy.Mob.Internal.Ads
{
    // The ad server's configuration answer: here only whether the service is on.
    [Serializable]
    public class ConfigResponse
    {
        public bool adsEnabled;
    }

    public static class AdsServerConfig
    {
        public static IEnumerator CheckServerConfig(Action<ConfigResponse> answered)
        {
            yield return null;
            answered(new ConfigResponse { adsEnabled = FancyMob.IsAdsServiceEnabled() });
        }
    }
}
