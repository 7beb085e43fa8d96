/*
 * Starts the ad SDK on Awake and does the rest in its completion callback. That callback starts a
 * server config request, stores whether the ad service is enabled in
 * MagicDataMgr.instance.isAdOpen, and shows a splash ad when ads are on and WUtil.playMovieBack is
 * false. It then toggles every hideObjs entry to match that flag. UI_ShowBanner and UI_ShowSplash
 * check availability first and only log when no ad is ready.
 */
using Fancy.Mob;
using UnityEngine;
using Fancy.Mob.Internal.Ads;

public class AdState : MonoBehaviour
{
    /// <summary>
    /// Each entry is activated or deactivated to match the ad flag, so a null entry would throw
    /// inside the init callback.
    /// </summary>
    public GameObject[] hideObjs;
    #region MagicBox2	
    // Use this for initialization
    void Awake()
    {
        // 初始化广告
        FancyMob.Init(OnFancyMobInitialized);
    }

    /// <summary>
    /// Callback sent when the mobile ad sdk is initialized.
    /// </summary>
    private void OnFancyMobInitialized()
    {
        // The config request starts before the enabled check, so it runs whether or not ads are
        // on.
        CheckServerConfig();

        if(!FancyMob.IsAdsServiceEnabled())
        {
            Debug.LogWarning("广告服务未开启");
            MagicDataMgr.instance.isAdOpen = false; 
        }
        else
        {
            MagicDataMgr.instance.isAdOpen = true;
            if (!WUtil.playMovieBack)
            {
                UI_ShowSplash();
            }
        }
        // This sits outside both branches, so the objects are set after isAdOpen has been assigned
        // either way.
        for (int i = 0; i < hideObjs.Length; i++)
        {
            hideObjs[i].SetActive(MagicDataMgr.instance.isAdOpen);
        }
    }

    #region Banner Ad Methods
    // Show banner at default position.
    public void UI_ShowBanner()
    {
        if (FancyMob.IsBannerAdAvailable())
        {
            FancyMob.ShowBannerAd(true,null,null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
    #endregion

    #region Splash Ad Methods
    public void UI_ShowSplash()
    {
        if(FancyMob.IsSplashAdAvailable())
        {
            FancyMob.ShowSplashAd(null, true);
        }
        else
        {
            Debug.Log("Splash广告不可用");
        }
    }
    #endregion


    #region Server Config
	private void CheckServerConfig()
    {
        // The coroutine is owned by this MonoBehaviour, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(
            AdsServerConfig.CheckServerConfig(OnServerConfigResponse)
        );
    }

    private void OnServerConfigResponse(ConfigResponse response)
    {
        if(response != null)
        {
            JsonUtility.ToJson(response);
        }
    }
    #endregion

    #endregion
}
