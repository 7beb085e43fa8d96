/*
 * Handles the back key as a state machine over MagicDataMgr.instance.backState. Each frame, an
 * Escape press (which Unity also reports for the Android back button) outside mainState closes the
 * panel tied to the current state and then sets the state to that panel's parent. Panels such as
 * the shop, video and speed panels set the state when opened, so each entry in MyUiState pairs an
 * opener with a branch here. Because the branches are exclusive and GetKeyDown fires once per
 * press, one press steps back exactly one level.
 */
using Lean.Touch;
using UnityEngine;

public class UIBackState : MonoBehaviour
{
    /// <summary>
    /// Every value except mainState has a branch in Update; a new panel needs both a value here and
    /// a branch there, or Escape does nothing while it is open.
    /// </summary>
    public enum MyUiState
    {
        mainState,
        settingState,
        signState,
        videoSate,
        shopState,
        myToyState,
        wallPaperState,
        wallPaperPreviewSate,
        lingqucoin,
        funpanel,
        funspeedPanel,
        funmoviePanel,
        funJiayePanel,
        funjieyeAllToyPanel,
        funkaoyanliPanel,
        achievePanel,
        luckyPanel,
        mailPanel,
        RewardPanel,
        headPanel,
        AcitivityPanel,
        RankPanel,
        DetailRulePanel1,
        DetailRulePanel2,

    }
    private void Update()
    {
        // In mainState nothing happens, so the handler never closes the root screen.
        if (Input.GetKeyDown(KeyCode.Escape) && MagicDataMgr.instance.backState != UIBackState.MyUiState.mainState)
        {
            if (MagicDataMgr.instance.backState == UIBackState.MyUiState.settingState)
            {
                MagicDataMgr.instance.ShowSettingPanel(false);
                // The assignment comes after the close call, so it overrides any state the close
                // call sets itself, such as SPeedGunPanel.ShowSpeedPanel(false) setting funpanel.
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.signState)
            {
                MagicDataMgr.instance.ShowHideSignPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.videoSate)
            {
                MagicDataMgr.instance.ShowHideVideoPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.shopState)
            {
                MagicDataMgr.instance.ShowHideToyShopPanel(false);
                // The shop sits under the toy room: shopState steps back to myToyState, which then
                // steps back to mainState.
                MagicDataMgr.instance.backState = UIBackState.MyUiState.myToyState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.myToyState)
            {
                MagicDataMgr.instance.ShowHideMyToyMgr(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.wallPaperState)
            {
                MagicDataMgr.instance.ShowHidewallPaperPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.wallPaperPreviewSate)
            {
                MagicDataMgr.instance.wallPaperPanel.SetPreiviewWallPaper(false);
                // Closing the preview returns to the wallpaper panel rather than the main screen.
                MagicDataMgr.instance.backState = UIBackState.MyUiState.wallPaperState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.lingqucoin)
            {
                // lingqucoin closes through ShowRewardCoinPanel and returns straight to mainState.
                MagicDataMgr.instance.ShowRewardCoinPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.funpanel)
            {
                MagicDataMgr.instance.ShowHideSpeedPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.funspeedPanel)
            {
                MagicDataMgr.instance.speedPanel.ShowSpeedPanel(false);
                // The game view steps back to the entry panel (funpanel), whose own branch then
                // returns to mainState.
                MagicDataMgr.instance.backState = UIBackState.MyUiState.funpanel;

            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.funmoviePanel)
            {
                // The movie state uses the same close call as the speed game view and also returns
                // to funpanel.
                MagicDataMgr.instance.speedPanel.ShowSpeedPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.funpanel;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.funJiayePanel)
            {
                MagicDataMgr.instance.funJiayPanel.HidePanel();
                MagicDataMgr.instance.backState = UIBackState.MyUiState.funpanel;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.funkaoyanliPanel)
            {
                // funkaoyanliPanel returns to funpanel after its own HidePanel call.
                MagicDataMgr.instance.funKaoYanLiPanel.HidePanel();
                MagicDataMgr.instance.backState = UIBackState.MyUiState.funpanel;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.funjieyeAllToyPanel)
            {
                MagicDataMgr.instance.funJiayPanel.HidePanel();
                // The all-toy list closes through the same funJiayPanel.HidePanel call and steps
                // back to funJiayePanel, not to funpanel.
                MagicDataMgr.instance.backState = UIBackState.MyUiState.funJiayePanel;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.achievePanel)
            {
                MagicDataMgr.instance.achievePanel.ShowAcievepanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.luckyPanel)
            {

                MagicDataMgr.instance.luckyPanel.ShowLuckypanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.mailPanel)
            {

                MagicDataMgr.instance.mailPanel.ShowMailPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.RewardPanel)
            {
                MagicDataMgr.instance.rewardPanel.ShowRewardPanel(false);
                // RewardPanel steps back to headPanel, which then returns to mainState.
                MagicDataMgr.instance.backState = UIBackState.MyUiState.headPanel;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.headPanel)
            {
                MagicDataMgr.instance.ShowHeadPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.AcitivityPanel)
            {
                MagicDataMgr.instance.acitivityPanel.ShowAcitivityPanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.mainState;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.RankPanel)
            {
                MagicDataMgr.instance.acitivityPanel.ShowAcitivityPanel(false);
                // RankPanel closes through the activity panel's hide call and returns to
                // AcitivityPanel.
                MagicDataMgr.instance.backState = UIBackState.MyUiState.AcitivityPanel;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.DetailRulePanel1)
            {
                MagicDataMgr.instance.detailRulePanel.ShowDetailRulePanel(false);
                // The two rule pages return to different parents: page 1 goes to RankPanel and
                // page 2 goes to RewardPanel.
                MagicDataMgr.instance.backState = UIBackState.MyUiState.RankPanel;
            }
            else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.DetailRulePanel2)
            {
                MagicDataMgr.instance.detailRulePanel.ShowDetailRulePanel(false);
                MagicDataMgr.instance.backState = UIBackState.MyUiState.RewardPanel;
            }

        }
    }
}
