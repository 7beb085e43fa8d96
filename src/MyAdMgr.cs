/*
 * Wrapper over the ad SDK, reached through a static instance. PlayAD stores the caller's event id
 * before showing rewarded video slot 1; only a successful completion broadcasts ads_rewardVideo_
 * plus that id, which is how FailedUI learns to revive the player.
 */
using System;
using UnityEngine;

public class MyAdMgr : MonoBehaviour 
{
    public static MyAdMgr instance;
    String adsRewardEvent = null;
    void Awake()
    {
        instance = this;     
        Debug.Log(MagicDataMgr.instance.isAdOpen);
  	}

    public void GetRewardLift()
    {
        Debug.Log("得到奖品"+ adsRewardEvent);
        Messenger.Broadcast(DataEvets.ads_rewardVideo_ + adsRewardEvent);
    }
    public void PlayAD(string adevent)
    {
        if (FancyMob.IsRewardedVdieoAdAvailable(1))
        {
            // Stored only when an ad is available, so a failed request leaves the previous id in
            // place.
            adsRewardEvent = adevent;
            FancyMob.ShowRewardedVideoAd(1, OnRewardedVideoComplete);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
    void OnRewardedVideoComplete(bool success)
    {
        Debug.Log("[激励]广告完成，领取奖励结果: " + success);
        if (success)
        {
            GetRewardLift();
        }
    }

    public void UI_ShowIntersitial()
    {
        if (FancyMob.IsInterstitialAdAvailable())
        {
            FancyMob.ShowInterstitialAd(null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
}
