/*
 * Victory window. OnShown shows an interstitial, fills the reward labels, hides the battle window
 * and ends battle input. Continue pays the base gold, while the ad button plays rewarded ad "2",
 * whose completion event pays triple; both paths then call OnSuccessBackHome and hide the window.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;


public class SuccessUI : Window
{
    private GTextField txt_total_gold;
    private GTextField txt_jiangbei;
    private GTextField txt_jisha;
    private GTextField txt_jinbi;
    public SuccessUI()
    {

    }
    protected override void OnInit()
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        contentPane = UIPackage.CreateObject("TuoLuo", "SuccessUI").asCom;
        GRoot.inst.AddChild(this);
        MakeFullScreen();
        AddRelation(GRoot.inst, RelationType.Size);
        sortingOrder = 1;

        
        txt_total_gold = contentPane.GetChild("txt_total_gold").asTextField;
        txt_jiangbei = contentPane.GetChild("txt_jiangbei").asTextField;
        txt_jisha = contentPane.GetChild("txt_jisha").asTextField;
        txt_jinbi = contentPane.GetChild("txt_jinbi").asTextField;
        contentPane.GetChild("btn_jixu").onClick.Add(() =>
        {
            // The level is checked before OnSuccessBackHome raises it, so the interstitial follows
            // wins at levels 0, 3, 6 and so on.
            if (GameMainUI.GetInstance().playerDatas.player_level % 3 == 0)
            {
                MyAdMgr.instance.UI_ShowIntersitial();
            }
            OnGold(1);
            GameMainUI.GetInstance().OnSuccessBackHome();
            Hide();
        });
        contentPane.GetChild("btn_ads").onClick.Add(() =>
        {
            MyAdMgr.instance.PlayAD("2");
        });
        // Registered once in OnInit, so the triple payout runs each time the event fires.
        Messenger.AddListener(DataEvets.ads_rewardVideo_2, () =>
        {
            OnGold(3);
            GameMainUI.GetInstance().OnSuccessBackHome();
            Hide();
        });
    }

    protected override void OnShown()
    {
        MyAdMgr.instance.UI_ShowIntersitial();
        OnNumber();
        if (GameMainUI.gcom_battleui!=null)
        {
            if(GameMainUI.gcom_battleui.isShowing)
            {
                GameMainUI.gcom_battleui.Hide();
            }
        }
        InputManager.GetInstance().isBattle = false;
        Debug.Log("胜利!");
    }

    private void OnGold(int beisu)
    {
        // A round with no kills still pays as one kill. Gold is single_gold × paid kills ×
        // multiplier, for example 10 × 3 × 3 = 90 after the ad. Trophies grow by the raw kill
        // count, which can be 0.
        int paid_kills = GameMainUI.GetInstance().fire_enemy_number == 0 ? 1 : GameMainUI.GetInstance().fire_enemy_number;
        MoneyDataChange.OnGoldChange(GameMainUI.GetInstance().playerDatas.single_gold * paid_kills * beisu);
        MoneyDataChange.OnRewardChange(GameMainUI.GetInstance().fire_enemy_number);
    }
    private void OnNumber()
    {
        int paid_kills = GameMainUI.GetInstance().fire_enemy_number == 0 ? 1 : GameMainUI.GetInstance().fire_enemy_number;
        txt_total_gold.text = MoneyDataChange.OnGetTotalGold().ToString();
        txt_jiangbei.text = MoneyDataChange.OnGetTotalReward().ToString();

        // Shows the base amount without the ad multiplier.
        txt_jinbi.text = "+" + GameMainUI.GetInstance().playerDatas.single_gold * paid_kills;
        txt_jisha.text = GameMainUI.GetInstance().fire_enemy_number.ToString();
    }
}
