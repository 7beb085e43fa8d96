using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hub's hub: its panels, the back state UIBackState acts on, the coin and point texts, tips,
/// sounds and the ad rewards of the mini games.
/// </summary>
public class MagicDataMgr : MonoBehaviour
{
    public static MagicDataMgr instance;

    // PlayAD tag of the hub's rewarded videos; tags 1 to 3 belong to the top battle.
    const string AdTag = "4";

    public UIBackState.MyUiState backState = UIBackState.MyUiState.mainState;
    // Today as the sign-in and the ad coin panel see it (Jungle_DailyCheck sets it).
    public DateTime curTime;
    // Set by AdState from the ad service.
    public bool isAdOpen;
    // While false, the activity button opens the toy shop instead.
    public bool isActivityOpen = true;
    // Say what the next watched rewarded video pays: a toy of FunJieYaAllToys, the movie, else coins.
    public bool isFunJieyaUnlock;
    public bool isAdPlayMovieUnlock;

    public GameObject settingPanel;
    public GameObject signPanel;
    public VideoPlayMgr videoPanel;
    public ToyShopMgr toyShopPanel;
    public HeadPanel headPanel;
    public WallPaperPanel wallPaperPanel;
    public SPeedGunPanel speedPanel;
    public FunJieYaPanel funJiayPanel;
    public FunKaoYanLiPanel funKaoYanLiPanel;
    public AchievePanel achievePanel;
    public LuckyPanel luckyPanel;
    public MailPanel mailPanel;
    public RewardPanel rewardPanel;
    public AcitivityPanel acitivityPanel;
    public DetailRulePanel detailRulePanel;
    public ConfirmRewardPanel confimRewaPanel;
    public ConfirmJifenPanel confirmJifenPanel;
    public MyToyMgr myToyMgr;
    public RewardCoinPanel rewadCoinPanel;
    public LoginPanel loginpanel;
    public TipMsgMgr tipMsgMgr;

    public Text[] coinTexts;
    public Text[] pointTexts;
    public AudioSource audioSource;
    public AudioClip[] sounds;

    float adCoin;
    bool adPending;

    void Awake()
    {
        instance = this;
        curTime = DateTime.Now;
        Messenger.AddListener(DataEvets.ads_rewardVideo_ + AdTag, OnRewardVideo);
    }

    void Start()
    {
        SyncUserInfo();
    }

    /// <summary>
    /// Adds coin (negative spends) to the saved total and shows it.
    /// </summary>
    public void AddCoin(float coin)
    {
        WUtil.SetCoin(WUtil.GetCoin() + (int)Math.Round(coin));
        SyncUserInfo();
        // A signed-in player's change goes to the server too, whose totals then come back.
        if (NetworkMgr.netMgr != null)
        {
            NetworkMgr.netMgr.SyncUserInfoTemp((int)Math.Round(coin), coin > 0, true);
        }
    }

    /// <summary>
    /// interstitial: shows an interstitial ad and pays coin. Otherwise plays a rewarded video; once it
    /// was watched it unlocks the chosen toy (isFunJieyaUnlock), else the movie (isAdPlayMovieUnlock),
    /// else pays coin. Each flag is cleared when used.
    /// </summary>
    public void SetAdCoin(float coin, bool interstitial = true)
    {
        if (interstitial)
        {
            MyAdMgr.instance.UI_ShowIntersitial();
            AddCoin(coin);
            return;
        }
        adCoin = coin;
        adPending = true;
        MyAdMgr.instance.PlayAD(AdTag);
    }

    // Static, so a listener left by an earlier MAINUI reaches the current manager, and the pending
    // flag makes one watched video pay once.
    static void OnRewardVideo()
    {
        if (instance == null || !instance.adPending)
        {
            return;
        }
        instance.adPending = false;
        instance.AdReward();
    }

    void AdReward()
    {
        if (isFunJieyaUnlock)
        {
            isFunJieyaUnlock = false;
            funJiayPanel.funJieYaAllToys.FunJieYaCallBack();
        }
        else if (isAdPlayMovieUnlock)
        {
            isAdPlayMovieUnlock = false;
            WUtil.SetMovideUnlock();
            speedPanel.ShowHideLockObj();
        }
        else
        {
            AddCoin(adCoin);
        }
    }

    public void ShowTipMsg(string msg)
    {
        tipMsgMgr.ShowHidePanel(msg);
    }

    public void PlayOneSound(int index)
    {
        audioSource.PlayOneShot(sounds[index]);
    }

    /// <summary>
    /// Shows the saved coins and points (after a change or the server's answer).
    /// </summary>
    public void SyncUserInfo()
    {
        for (int i = 0; i < coinTexts.Length; i++)
        {
            coinTexts[i].text = WUtil.GetCoin().ToString();
        }
        for (int i = 0; i < pointTexts.Length; i++)
        {
            pointTexts[i].text = WUtil.GetPoint().ToString();
        }
    }

    public void ShowSettingPanel(bool show)
    {
        settingPanel.SetActive(show);
        if (show)
        {
            backState = UIBackState.MyUiState.settingState;
        }
    }

    public void ShowHideSignPanel(bool show)
    {
        signPanel.SetActive(show);
        if (show)
        {
            backState = UIBackState.MyUiState.signState;
        }
    }

    public void ShowHideVideoPanel(bool show)
    {
        // Sets videoSate itself.
        videoPanel.ShowHidePanel(show);
    }

    public void ShowHideToyShopPanel(bool show)
    {
        // Sets shopState itself.
        toyShopPanel.ShowHidePanel(show);
    }

    public void ShowHideMyToyMgr(bool show)
    {
        if (show)
        {
            myToyMgr.toyMgr.Init();
            myToyMgr.ShowPaperState(0);
            backState = UIBackState.MyUiState.myToyState;
        }
        myToyMgr.toyMgr.ShowHideModel(show);
        myToyMgr.gameObject.SetActive(show);
    }

    public void ShowHidewallPaperPanel(bool show)
    {
        wallPaperPanel.gameObject.SetActive(show);
        if (show)
        {
            backState = UIBackState.MyUiState.wallPaperState;
        }
    }

    public void ShowRewardCoinPanel(bool show)
    {
        rewadCoinPanel.ShowHidePanel(show);
        if (show)
        {
            backState = UIBackState.MyUiState.lingqucoin;
        }
    }

    /// <summary>
    /// The fun panel of the mini games (speed, spinner and aim games).
    /// </summary>
    public void ShowHideSpeedPanel(bool show)
    {
        speedPanel.ShowHidePanel(show);
        if (show)
        {
            backState = UIBackState.MyUiState.funpanel;
        }
    }

    /// <summary>
    /// The player's profile; a guest gets the login panel instead.
    /// </summary>
    public void ShowHeadPanel(bool show)
    {
        if (show && LoginSdkMgr.loginMgr.IsYouke())
        {
            ShowLoginPanel(true);
            return;
        }
        if (show)
        {
            headPanel.Init();
            backState = UIBackState.MyUiState.headPanel;
        }
        headPanel.gameObject.SetActive(show);
    }

    public void ShowLoginPanel(bool show)
    {
        loginpanel.ShowLoginPanel(show);
    }
}
