// Hub jobs H1-H6 on the MAINUI scene: start and ads, back navigation, daily sign-in, ad coins,
// the fidget spinner and its toy collection; then the rules they rest on (each back state, sign-in
// days, the ad coin count per day, SetAdCoin's branches).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using State = UIBackState.MyUiState;

namespace Tests
{
    public class HubTests
    {
        static MagicDataMgr M
        {
            get { return MagicDataMgr.instance; }
        }

        static int Coin
        {
            get { return WUtil.GetCoin(); }
        }

        // A later day: the saved dates under those keys move back a day, then the app starts again.
        static void NextDay(params string[] keys)
        {
            foreach (string key in keys)
            {
                PlayerPrefs.SetString(key, DateTime.Parse(PlayerPrefs.GetString(key)).AddDays(-1).ToString());
            }
            PlayerPrefs.Save();
            Host.Program.Start("MAINUI");
        }

        [Fact]
        public void LoadingReachesTheHubWithAdsStartedAndAGuest()
        {
            World.Fresh("Loading");
            Assert.Equal("MAINUI", SceneManager.GetActiveScene().name);
            Assert.False(World.Find<LoadingScene>().hide.activeSelf);
            Assert.True(LoginSdkMgr.loginMgr.IsYouke());
            AdState ads = World.Find<AdState>();
            Assert.True(M.isAdOpen);
            Assert.All(ads.hideObjs, o => Assert.True(o.activeSelf));

            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            Host.Program.Start("Loading");
            Assert.False(M.isAdOpen);
            Assert.All(World.Find<AdState>().hideObjs, o => Assert.False(o.activeSelf));
        }

        [Fact]
        public void BackKeyClosesThePanelAndStepsBackForEachState()
        {
            World.Fresh("MAINUI");
            void Back(Action open, State shown, Func<GameObject> panel, State after)
            {
                open();
                Assert.Equal(shown, M.backState);
                Host.Program.Command("key Escape");
                Assert.Equal(after, M.backState);
                Assert.False(panel().activeSelf, shown + " stays open");
            }
            Back(() => M.ShowSettingPanel(true), State.settingState, () => M.settingPanel, State.mainState);
            Back(() => M.ShowHideSignPanel(true), State.signState, () => M.signPanel, State.mainState);
            Back(() => M.ShowHideVideoPanel(true), State.videoSate, () => M.videoPanel.gameObject, State.mainState);
            M.ShowHideMyToyMgr(true);
            Back(() => M.ShowHideToyShopPanel(true), State.shopState, () => M.toyShopPanel.gameObject, State.myToyState);
            Back(() => { }, State.myToyState, () => M.myToyMgr.gameObject, State.mainState);
            Assert.False(M.myToyMgr.toyMgr.allModel.activeSelf);
            M.ShowHidewallPaperPanel(true);
            Back(() => M.wallPaperPanel.SetPreiviewWallPaper(true), State.wallPaperPreviewSate, () => M.wallPaperPanel.previewObj, State.wallPaperState);
            Back(() => { }, State.wallPaperState, () => M.wallPaperPanel.gameObject, State.mainState);
            Back(() => M.ShowRewardCoinPanel(true), State.lingqucoin, () => M.rewadCoinPanel.gameObject, State.mainState);

            M.ShowHideSpeedPanel(true);
            Back(() => M.speedPanel.ShowSpeedPanel(true), State.funspeedPanel, () => M.speedPanel.speedObj, State.funpanel);
            Back(() => M.funKaoYanLiPanel.ShowKaoYanLiPanel(true), State.funkaoyanliPanel, () => M.funKaoYanLiPanel.funKaoYanLiObj, State.funpanel);
            M.funJiayPanel.ShowJieYaPanel(true);
            SpinnerControl.angularVelocity = 0; // a static: an earlier test's spin would keep the list shut
            Back(M.funJiayPanel.ChangeModel, State.funjieyeAllToyPanel, () => M.funJiayPanel.ChangeYaModel, State.funJiayePanel);
            Back(() => { }, State.funJiayePanel, () => M.funJiayPanel.funJieYaObj, State.funpanel);
            Back(() => { }, State.funpanel, () => M.speedPanel.gameObject, State.mainState);
            Assert.True(M.speedPanel.mainUIObj.activeSelf);

            Back(() => M.achievePanel.ShowAcievepanel(true), State.achievePanel, () => M.achievePanel.gameObject, State.mainState);
            Back(() => M.luckyPanel.ShowLuckypanel(true), State.luckyPanel, () => M.luckyPanel.gameObject, State.mainState);
            Back(() => M.mailPanel.ShowMailPanel(true), State.mailPanel, () => M.mailPanel.gameObject, State.mainState);
            M.acitivityPanel.ShowAcitivityPanel(true);
            M.acitivityPanel.ShowRankInfo(true);
            Back(() => M.detailRulePanel.ShowDetailRulePanel(true), State.DetailRulePanel1, () => M.detailRulePanel.gameObject, State.RankPanel);
            Back(() => { }, State.RankPanel, () => M.acitivityPanel.rankObj, State.AcitivityPanel);
            Back(() => { }, State.AcitivityPanel, () => M.acitivityPanel.gameObject, State.mainState);
            // The profile is a signed-in player's; the prize page and its rules open from it.
            M.headPanel.gameObject.SetActive(true);
            M.backState = State.headPanel;
            Back(() => M.rewardPanel.ShowRewardPanel(true), State.RewardPanel, () => M.rewardPanel.gameObject, State.headPanel);
            M.rewardPanel.ShowRewardPanel(true);
            Back(() => M.detailRulePanel.ShowDetailRulePanelOther(true), State.DetailRulePanel2, () => M.detailRulePanel.gameObject, State.RewardPanel);
            Host.Program.Command("key Escape");
            Back(() => { }, State.headPanel, () => M.headPanel.gameObject, State.mainState);
        }

        [Fact]
        public void SignInPaysOnceADayByDayGivesTheTopOnDaySevenAndStartsAgain()
        {
            World.Fresh("MAINUI");
            Jungle_DailyCheck check = World.Find<Jungle_DailyCheck>();
            Assert.True(check.redPoint.activeSelf);
            M.ShowHideSignPanel(true);
            Host.Program.Command("press SignButton1");
            Assert.Equal(0, Coin);
            Host.Program.Command("press SignButton0");
            Assert.Equal(30, Coin);
            Assert.Equal("30", M.confimRewaPanel.coinText.text);
            Assert.True(M.confimRewaPanel.receivedObj.activeSelf);
            Assert.False(check.redPoint.activeSelf);
            check.OnBtnGetRewordClick(1);
            Assert.Equal(30, Coin);

            int[] pays = { 60, 120, 200, 300, 500, 0, 30 };
            for (int day = 1; day < 8; day++)
            {
                NextDay("signData");
                check = World.Find<Jungle_DailyCheck>();
                Assert.True(check.redPoint.activeSelf);
                int before = Coin;
                check.OnBtnGetRewordClick(day % 7);
                Assert.Equal(pays[day - 1], Coin - before);
                check.OnBtnGetRewordClick(day % 7);
                Assert.Equal(pays[day - 1], Coin - before);
                Assert.Equal(day >= 6, M.myToyMgr.toyMgr.toyBtnState.GetToyData()[13] == "1" && !M.myToyMgr.toyMgr.toyBtnState.toyLocks[13].activeSelf);
            }
            Assert.Equal(1, check.GetSignNum());
        }

        [Fact]
        public void AdCoinsPayAHundredFiveTimesADayWithAMinuteCountdown()
        {
            World.Fresh("MAINUI");
            RewardCoinPanel panel = M.rewadCoinPanel;
            M.ShowRewardCoinPanel(true);
            Host.Program.Command("press GetAdCoinButton");
            Assert.Equal(100, Coin);
            Assert.Equal("1/5", panel.numText.text);
            Assert.True(panel.daojishiObj.activeSelf);
            Engine.RunSeconds(30f);
            Assert.Equal("00:30", panel.timeText.text);
            for (int i = 0; i < 5; i++)
            {
                panel.BtnCoin();
                Engine.RunFrames(2);
            }
            Assert.Equal(500, Coin);
            Assert.Equal("5/5", panel.numText.text);
            Engine.RunSeconds(61.5f);
            Assert.False(panel.daojishiObj.activeSelf);

            // Today's count stays at a restart; the next day it starts again.
            PlayerPrefs.Save();
            Host.Program.Start("MAINUI");
            M.rewadCoinPanel.BtnCoin();
            Engine.RunFrames(2);
            Assert.Equal(("5/5", 500), (M.rewadCoinPanel.numText.text, Coin));
            NextDay("rewardcoinData");
            Assert.Equal("0/5", M.rewadCoinPanel.numText.text);
            M.rewadCoinPanel.BtnCoin();
            Engine.RunFrames(2);
            Assert.Equal(("1/5", 600), (M.rewadCoinPanel.numText.text, Coin));
        }

        [Fact]
        public void SwipesSpinTheSpinnerUntilItStopsOrSwipesRunOutAndRestartPays()
        {
            World.Fresh("MAINUI");
            M.ShowHideSpeedPanel(true);
            M.funJiayPanel.ShowJieYaPanel(true);
            Engine.RunFrames(1);
            SpinnerControl spinner = World.Find<SpinnerControl>();
            Host.Program.Command("swipe 100 500 900 500");
            Host.Program.Command("swipe 100 500 500 500");
            Assert.True(spinner.GetComponent<Rigidbody2D>().angularVelocity > 100f);
            Assert.Equal("3", spinner.swipeLeftText.GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(Engine.RunUntil(() => spinner.EndSpinningButton.activeSelf, 30f));
            int turns = int.Parse(spinner.quanshuText.text);
            Assert.True(turns > 1);
            Assert.Equal(turns, PlayerPrefs.GetInt("funmaxjieya"));
            Assert.Equal(turns.ToString(), spinner.maxQuanshuTxt.text);
            Host.Program.Command("press RestartAdButton");
            Assert.Equal(40, Coin);
            Assert.False(spinner.finishText.activeSelf);

            for (int i = 0; i < 6; i++)
            {
                Host.Program.Command("swipe 100 500 200 500 0.1");
            }
            Assert.True(spinner.finishText.activeSelf);
            Assert.True(Engine.RunUntil(() => spinner.EndSpinningButton.activeSelf, 30f));
            Assert.True(int.Parse(spinner.quanshuText.text) < turns);
            Assert.Equal(turns, PlayerPrefs.GetInt("funmaxjieya"));
            spinner.ReStartGame(false);
            Assert.Equal(60, Coin);
        }

        [Fact]
        public void ToysAreBoughtUnlockedByAdOrPutInUseAndKeptInPlayerPrefs()
        {
            World.Fresh("MAINUI");
            M.ShowHideSpeedPanel(true);
            M.funJiayPanel.ShowJieYaPanel(true);
            SpinnerControl.angularVelocity = 0;
            M.funJiayPanel.ChangeModel();
            FunJieYaAllToys toys = M.funJiayPanel.funJieYaAllToys;
            toys.CoinBtnToy(2);
            Assert.True(M.confimRewaPanel.adObj.activeSelf);
            Assert.False(M.confirmJifenPanel.gameObject.activeSelf);
            Host.Program.Command("press AdCoinOfferButton");
            Assert.Equal(100, Coin);
            toys.CoinBtnToy(2);
            Assert.Equal("30", M.confirmJifenPanel.coinText.text);
            Host.Program.Command("press ConfirmButton");
            Assert.Equal(70, Coin);
            Assert.StartsWith("2,0,1,3,3,0", toys.GetJieYaToys());
            Host.Program.Command("press child1");
            Assert.Equal(70, Coin);
            Assert.StartsWith("2,1,1,3,3,0", toys.GetJieYaToys());
            Host.Program.Command("press child1");
            Assert.StartsWith("1,2,1,3,3,0", toys.GetJieYaToys());
            Assert.True(toys.toyModels[1].activeSelf);
            Assert.False(toys.toyModels[0].activeSelf);
            Assert.Same(toys.curUseImgs[1], GameObject.Find("child1").GetComponent<UnityEngine.UI.Image>().sprite);
            Assert.Same(toys.curUseImgs[0], GameObject.Find("child0").GetComponent<UnityEngine.UI.Image>().sprite);
            toys.onBtnToy(3);
            toys.onBtnToy(1);
            Engine.RunFrames(2);
            Assert.StartsWith("1,2,1,3,3,0", toys.GetJieYaToys());

            PlayerPrefs.Save();
            Host.Program.Start("MAINUI");
            M.ShowHideSpeedPanel(true);
            Engine.RunFrames(1);
            Assert.StartsWith("1,2,1,3,3,0", M.funJiayPanel.funJieYaAllToys.GetJieYaToys());
            Assert.True(M.funJiayPanel.funJieYaAllToys.toyModels[1].activeSelf);
        }

        [Fact]
        public void SetAdCoinPaysByInterstitialOrWatchedVideoAndAFlagPaysTheMovieOnce()
        {
            World.Fresh("MAINUI");
            M.SetAdCoin(20);
            Assert.Equal(20, Coin);
            M.SetAdCoin(40, false);
            Assert.Equal(20, Coin);
            Engine.RunFrames(2);
            Assert.Equal(60, Coin);

            M.isAdPlayMovieUnlock = true;
            M.SetAdCoin(50, false);
            Engine.RunFrames(2);
            Assert.Equal(60, Coin);
            Assert.True(WUtil.GetMovideUnlock());
            Assert.False(M.speedPanel.lockObk.activeSelf);
            Assert.False(M.isAdPlayMovieUnlock);
            M.SetAdCoin(50, false);
            Engine.RunFrames(2);
            Assert.Equal(110, Coin);

            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            M.SetAdCoin(50, false);
            Engine.RunFrames(2);
            Assert.Equal(110, Coin);
        }
    }
}
