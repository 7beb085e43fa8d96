/*
 * Defeat window. On show it plays an interstitial, stops battle input and fills in gold, reward
 * total and kill count. The ad button requests rewarded video "1"; only when MyAdMgr broadcasts
 * ads_rewardVideo_1 after a successful view does OnFuHuo restore the player, camera follow and
 * input and return to the battle HUD. The exit button plays an interstitial and hands off to
 * GameMainUI.OnFailBackHome.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
public class FailedUI : Window
{
    GButton btn_ads;
    GButton btn_exit;
    GTextField txt_gold;
    GTextField txt_jiangbei;
    GTextField txt_jisha;

    protected override void OnInit()
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        contentPane = UIPackage.CreateObject("TuoLuo", "FailedUI").asCom;
        GRoot.inst.AddChild(this);
        MakeFullScreen();

        AddRelation(GRoot.inst, RelationType.Size);
        sortingOrder = 1;

        btn_ads = contentPane.GetChild("btn_ads").asButton;
        btn_exit = contentPane.GetChild("btn_exit").asButton;
        txt_gold = contentPane.GetChild("txt_gold").asTextField;
        txt_jiangbei = contentPane.GetChild("txt_jiangbei").asTextField;
        txt_jisha = contentPane.GetChild("txt_jisha").asTextField;


        btn_ads.onClick.Add(() =>
        {
            MyAdMgr.instance.PlayAD("1");
        });
        btn_exit.onClick.Add(() =>
        {
            OnBackHome();
        });
        // Registered in OnInit, so the listener stays in place across later Show and Hide cycles
        // of this window.
        Messenger.AddListener(DataEvets.ads_rewardVideo_1, OnFuHuo);
    }

    void OnFuHuo()
    {
        GameMainUI.GetInstance().OnPlayer();
        CameraManage.GetInstance().isFollowPlayer = true;
        InputManager.GetInstance().isBattle = true;
        GameMainUI.gcom_battleui.Show();
        Hide();
    }
    protected override void OnShown()
    {
        MyAdMgr.instance.UI_ShowIntersitial();
        OnNumber();
        InputManager.GetInstance().isBattle = false;
    }
    void OnNumber()
    {
        txt_gold.text = MoneyDataChange.OnGetTotalGold().ToString();
        // The kill count is added to the stored reward before it is read back, so the shown total
        // already includes this round.
        MoneyDataChange.OnRewardChange(GameMainUI.GetInstance().fire_enemy_number);
        txt_jiangbei.text = MoneyDataChange.OnGetTotalReward().ToString();
        txt_jisha.text = GameMainUI.GetInstance().fire_enemy_number + "";
    }
    void OnBackHome()
    {
        MyAdMgr.instance.UI_ShowIntersitial();
        GameMainUI.GetInstance().OnFailBackHome();
        Hide();
    }
}
