/*
 * Runs an ad and analytics test screen through the FancyMob API. Awake calls FancyMob.Init, and
 * its callback requests the server config by coroutine, then shows a splash ad if the ads service
 * is on. The config reply is shown as JSON text. Buttons call the UI_ methods, and each one checks
 * availability before it shows an ad or sends an event, logging a message otherwise. Update polls
 * ad readiness every CheckInterval seconds and recolors the status labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Fancy.Mob;
using Fancy.Mob.Internal.Ads;

public class Example: MonoBehaviour
{
    public Text ServerState;
    public Text RewardedVideoState;
    public Text InterstitialState;
    public Text FullscreenVideoState;
    public Toggle BannerPositionToggle;
    public Text ServerStatus;
    public Text ServerResponse;
    private float _time;
    /// <summary>
    /// Seconds between status refreshes in Update.
    /// </summary>
    public float CheckInterval = 1f;

    public Color ReadyColor = Color.green;
    public Color NotReadyColor = Color.red;
    public Text miaosuTx;

    public void testAdCan()
    {

        bool adsEnabled= FancyMob.IsAdsServiceEnabled();
        Debug.Log(" "+adsEnabled);
        miaosuTx.text = " " + adsEnabled.ToString();

    }
    public void UI_ShowRewardedVideo()
    {
        // Placement 0 is requested, and OnRewardedVideoComplete receives whether the reward was
        // granted.
        if (FancyMob.IsRewardedVdieoAdAvailable())
        {
            // 视频激励1
            FancyMob.ShowRewardedVideoAd(0, OnRewardedVideoComplete);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    public void UI_ShowIntersitial()
    {
        if (FancyMob.IsInterstitialAdAvailable())
        {
            // 插屏1
            FancyMob.ShowInterstitialAd();
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    public void UI_ShowFullscreenVideo()
    {
        if (FancyMob.IsFullscreenVideoAdAvailable())
        {
            // 全屏视频1
            FancyMob.ShowFullscreenVideoAd();
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    public void UI_ShowBanner()
    {
        // The toggle state is passed as the banner's position flag.
        if (FancyMob.IsBannerAdAvailable())
        {
            FancyMob.ShowBannerAd(BannerPositionToggle.isOn);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    public void UI_HideBanner()
    {
        // Hiding is also gated on availability, so an unavailable banner only logs.
        if (FancyMob.IsBannerAdAvailable())
        {
            FancyMob.HideBannerAd();
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    public void UI_ShowSplash()
    {
        if (FancyMob.IsSplashAdAvailable())
        {
            // 开屏
            FancyMob.ShowSplashAd();
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }

    public void UI_SendTestEvent()
    {
        if (FancyMob.IsAnalyticsEnabled())
        {
            FancyMob.TrackCustomEvent("test_event");
        }
        else
        {
            Debug.Log("统计不可用");
        }
    }

    /// <summary>
    /// Only logs the result; no reward is applied here.
    /// </summary>
    private void OnRewardedVideoComplete(bool success)
    {
        Debug.Log("[激励]广告完成，领取奖励结果: " + success);
    }

    /// <summary>
    /// Covers the service, rewarded, interstitial and fullscreen states; banner and splash are not
    /// polled.
    /// </summary>
    private void CheckStates()
    {
        // 服务器状态
        var active = FancyMob.IsAdsServiceEnabled();
        // The service line uses on/off text, while ad lines use loaded/not loaded text; both share
        // the same colors.
        ServerState.text = GetActiveText(active);
        ServerState.color = GetStateColor(active);

        var ready = FancyMob.IsRewardedVdieoAdAvailable();
        RewardedVideoState.text = GetStateText(ready);
        RewardedVideoState.color = GetStateColor(ready);

        ready = FancyMob.IsInterstitialAdAvailable();
        InterstitialState.text = GetStateText(ready);
        InterstitialState.color = GetStateColor(ready);

        ready = FancyMob.IsFullscreenVideoAdAvailable();
        FullscreenVideoState.text = GetStateText(ready);
        FullscreenVideoState.color = GetStateColor(ready);
    }

    private string GetStateText(bool ready)
    {
        return ready ? "已加载" : "未加载";
    }

    private Color GetStateColor(bool ready)
    {
        return ready ? ReadyColor : NotReadyColor;
    }

    private string GetActiveText(bool active)
    {
        return active ? "服务器: 开" : "服务器: 关";
    }

    private void CheckServerConfig()
    {
        // The coroutine runs on this MonoBehaviour, so disabling the object stops the request.
        StartCoroutine(AdsServerConfig.CheckServerConfig(OnServerConfigResponse));
    }

    void OnServerConfigResponse(Fancy.Mob.Internal.Ads.ConfigResponse response)
    {
        string repStr;
        // A null reply shows an error string instead of serialized JSON.
        if (null==response)
        {
            repStr = "Error: json is null!";
        }
        else
        {
            repStr = JsonUtility.ToJson(response);
        }
        ServerResponse.text = repStr;
    }

    /// <summary>
    /// Runs only after FancyMob.Init calls back, so the service checks below see the initialized
    /// state.
    /// </summary>
    void OnFancyMobInitialized()
    {
      
        CheckServerConfig();

        bool adsEnabled = FancyMob.IsAdsServiceEnabled();
        Debug.Log(" " + adsEnabled);
        // With the service off, the config request above still runs, but the splash ad is skipped.
        if (!FancyMob.IsAdsServiceEnabled())
        {
            Debug.LogWarning("广告服务未开启");
            return;
        }
        UI_ShowSplash();
    }

    void Awake()
    {
        FancyMob.Init(OnFancyMobInitialized);

    }

    void Update()
    {
        // The accumulated time resets to 0 rather than carrying the overshoot; with CheckInterval
        // 1 and 0.6 s frames, a check happens at 1.2 s and the count starts over.
        _time += Time.deltaTime;
        if (_time >= CheckInterval)
        {
            CheckStates();
            _time = 0f;
        }
    }

}
