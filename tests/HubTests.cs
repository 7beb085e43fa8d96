// The hub on the MAINUI scene: start and ads, back navigation, daily sign-in, ad coins,
// the fidget spinner and its toy collection; then the rules they rest on (each back state, sign-in
// days, the ad coin count per day, SetAdCoin's branches).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using State = UIBackState.MyUiState;

namespace Tests
{
    /// <summary>
    /// Host.Program.Start starts a scene again over the saved PlayerPrefs, which the restart checks
    /// here rely on. World.Fresh clears all saved state.
    /// </summary>
    public class HubTests
    {
        static int Coin
        {
            // Reads the saved coin total.
            get { return WUtil.GetCoin(); }
        }

        // A later day: the saved dates under those keys move back a day, then the app starts again.
        static void NextDay(params string[] keys)
        {
            foreach (string key in keys)
            {
                // The key must already hold a date, such as after a claim. An empty value would
                // make DateTime.Parse throw. Moving the date back one day makes the restarted app
                // see a new day.
                PlayerPrefs.SetString(key, DateTime.Parse(PlayerPrefs.GetString(key)).AddDays(-1).ToString());
            }
            // Flushes the moved dates before the restart reads them.
            PlayerPrefs.Save();
            Host.Program.Start("MAINUI");
        }

        [Fact]
        public void LoadingReachesTheHubWithAdsStartedAndAGuest()
        {
            // Starting from Loading ends on MAINUI by itself, and the loading screen's hide object
            // is inactive there.
            World.Fresh("Loading");
            Assert.Equal("MAINUI", SceneManager.GetActiveScene().name);
            Assert.False(World.Find<LoadingScene>().hide.activeSelf);
            // The player starts as a guest.
            Assert.True(LoginSdkMgr.loginMgr.IsYouke());
            AdState ads = World.Find<AdState>();
            // Ads are on by default: isAdOpen is set, and every object in hideObjs is active.
            Assert.True(World.Hub.isAdOpen);
            Assert.All(ads.hideObjs, o => Assert.True(o.activeSelf));

            // ADS_OFF is read at start. It turns isAdOpen off and leaves every hideObjs entry
            // inactive until the next World.Fresh.
            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            Host.Program.Start("Loading");
            Assert.False(World.Hub.isAdOpen);
            Assert.All(World.Find<AdState>().hideObjs, o => Assert.False(o.activeSelf));
        }

        [Fact]
        public void BackKeyClosesThePanelAndStepsBackForEachState()
        {
            World.Fresh("MAINUI");
            // Opens a panel and checks the state it sets. Then it presses Escape and checks the
            // state it returns to and that the panel object went inactive; the failure message
            // names the state whose panel stayed open.
            void Back(Action open, State shown, Func<GameObject> panel, State after)
            {
                open();
                Assert.Equal(shown, World.Hub.backState);
                Host.Program.Command("key Escape");
                Assert.Equal(after, World.Hub.backState);
                Assert.False(panel().activeSelf, shown + " stays open");
            }
            Back(() => World.Hub.ShowSettingPanel(true), State.settingState, () => World.Hub.settingPanel, State.mainState);
            Back(() => World.Hub.ShowHideSignPanel(true), State.signState, () => World.Hub.signPanel, State.mainState);
            Back(() => World.Hub.ShowHideVideoPanel(true), State.videoSate, () => World.Hub.videoPanel.gameObject, State.mainState);
            // The shop opens from my toys, so Escape returns there. A second Escape, with nothing
            // opened, closes my toys itself and hides allModel.
            World.Hub.ShowHideMyToyMgr(true);
            Back(() => World.Hub.ShowHideToyShopPanel(true), State.shopState, () => World.Hub.toyShopPanel.gameObject, State.myToyState);
            Back(() => { }, State.myToyState, () => World.Hub.myToyMgr.gameObject, State.mainState);
            Assert.False(World.Hub.myToyMgr.toyMgr.allModel.activeSelf);
            World.Hub.ShowHidewallPaperPanel(true);
            // The wallpaper preview steps back to the wallpaper panel, and that panel then steps
            // back to main.
            Back(() => World.Hub.wallPaperPanel.SetPreiviewWallPaper(true), State.wallPaperPreviewSate, () => World.Hub.wallPaperPanel.previewObj, State.wallPaperState);
            Back(() => { }, State.wallPaperState, () => World.Hub.wallPaperPanel.gameObject, State.mainState);
            Back(() => World.Hub.ShowRewardCoinPanel(true), State.lingqucoin, () => World.Hub.rewadCoinPanel.gameObject, State.mainState);

            World.Hub.ShowHideSpeedPanel(true);
            // The speed and aim games each step back to the fun panel.
            Back(() => World.Hub.speedPanel.ShowSpeedPanel(true), State.funspeedPanel, () => World.Hub.speedPanel.speedObj, State.funpanel);
            Back(() => World.Hub.funKaoYanLiPanel.ShowKaoYanLiPanel(true), State.funkaoyanliPanel, () => World.Hub.funKaoYanLiPanel.funKaoYanLiObj, State.funpanel);
            World.Hub.funJiayPanel.ShowJieYaPanel(true);
            SpinnerControl.angularVelocity = 0; // a static: an earlier test's spin would keep the list shut
            // ChangeModel opens the spinner's toy list from the spinner panel. Escape goes back to
            // the spinner panel, then to the fun panel, then to main.
            Back(World.Hub.funJiayPanel.ChangeModel, State.funjieyeAllToyPanel, () => World.Hub.funJiayPanel.ChangeYaModel, State.funJiayePanel);
            Back(() => { }, State.funJiayePanel, () => World.Hub.funJiayPanel.funJieYaObj, State.funpanel);
            Back(() => { }, State.funpanel, () => World.Hub.speedPanel.gameObject, State.mainState);
            // Leaving the fun panel shows mainUIObj again.
            Assert.True(World.Hub.speedPanel.mainUIObj.activeSelf);

            Back(() => World.Hub.achievePanel.ShowAcievepanel(true), State.achievePanel, () => World.Hub.achievePanel.gameObject, State.mainState);
            Back(() => World.Hub.luckyPanel.ShowLuckypanel(true), State.luckyPanel, () => World.Hub.luckyPanel.gameObject, State.mainState);
            Back(() => World.Hub.mailPanel.ShowMailPanel(true), State.mailPanel, () => World.Hub.mailPanel.gameObject, State.mainState);
            World.Hub.acitivityPanel.ShowAcitivityPanel(true);
            World.Hub.acitivityPanel.ShowRankInfo(true);
            // Activity, then rank, then rules: each Escape climbs one level.
            Back(() => World.Hub.detailRulePanel.ShowDetailRulePanel(true), State.DetailRulePanel1, () => World.Hub.detailRulePanel.gameObject, State.RankPanel);
            Back(() => { }, State.RankPanel, () => World.Hub.acitivityPanel.rankObj, State.AcitivityPanel);
            Back(() => { }, State.AcitivityPanel, () => World.Hub.acitivityPanel.gameObject, State.mainState);
            // The profile is a signed-in player's; the prize page and its rules open from it.
            World.Hub.headPanel.gameObject.SetActive(true);
            // The head panel is shown by hand and the state set directly, since ShowHeadPanel
            // gives a guest the login panel.
            World.Hub.backState = State.headPanel;
            Back(() => World.Hub.rewardPanel.ShowRewardPanel(true), State.RewardPanel, () => World.Hub.rewardPanel.gameObject, State.headPanel);
            // The reward panel is reopened because the Escape above closed it. Its second rules
            // page then returns to RewardPanel.
            World.Hub.rewardPanel.ShowRewardPanel(true);
            Back(() => World.Hub.detailRulePanel.ShowDetailRulePanelOther(true), State.DetailRulePanel2, () => World.Hub.detailRulePanel.gameObject, State.RewardPanel);
            // This Escape closes the reward panel back to headPanel. The last step closes the head
            // panel.
            Host.Program.Command("key Escape");
            Back(() => { }, State.headPanel, () => World.Hub.headPanel.gameObject, State.mainState);
        }

        [Fact]
        public void SignInPaysOnceADayByDayGivesTheTopOnDaySevenAndStartsAgain()
        {
            World.Fresh("MAINUI");
            Jungle_DailyCheck check = World.Find<Jungle_DailyCheck>();
            // A fresh player can sign in, so the red point shows.
            Assert.True(check.redPoint.activeSelf);
            World.Hub.ShowHideSignPanel(true);
            // On the first day only day 0's button pays, and pressing day 1's early pays nothing.
            Host.Program.Command("press SignButton1");
            Assert.Equal(0, Coin);
            // Day 0 pays 30, which the reward panel shows as received, and the red point clears. A
            // second claim that day pays nothing.
            Host.Program.Command("press SignButton0");
            Assert.Equal(30, Coin);
            Assert.Equal("30", World.Hub.confimRewaPanel.coinText.text);
            Assert.True(World.Hub.confimRewaPanel.receivedObj.activeSelf);
            Assert.False(check.redPoint.activeSelf);
            check.OnBtnGetRewordClick(1);
            Assert.Equal(30, Coin);

            // Pay per later day: days 1 to 5 give 60, 120, 200, 300 and 500. Day 6 gives no coins
            // but unlocks toy 13. The eighth day wraps to index 0 and pays 30 again.
            int[] pays = { 60, 120, 200, 300, 500, 0, 30 };
            for (int day = 1; day < 8; day++)
            {
                NextDay("signData");
                check = World.Find<Jungle_DailyCheck>();
                Assert.True(check.redPoint.activeSelf);
                int before = Coin;
                // Each day is claimed twice, and the second claim adds nothing.
                check.OnBtnGetRewordClick(day % 7);
                Assert.Equal(pays[day - 1], Coin - before);
                check.OnBtnGetRewordClick(day % 7);
                Assert.Equal(pays[day - 1], Coin - before);
                // Toy 13 is saved as "1" and unlocked from day 6 on, never before.
                Assert.Equal(day >= 6, World.Hub.myToyMgr.toyMgr.toyBtnState.GetToyData()[13] == "1" && !World.Hub.myToyMgr.toyMgr.toyBtnState.toyLocks[13].activeSelf);
            }
            // After the wrap, GetSignNum is 1.
            Assert.Equal(1, check.GetSignNum());
        }

        [Fact]
        public void AdCoinsPayAHundredFiveTimesADayWithAMinuteCountdown()
        {
            World.Fresh("MAINUI");
            RewardCoinPanel panel = World.Hub.rewadCoinPanel;
            World.Hub.ShowRewardCoinPanel(true);
            // The first claim pays 100 at once, counts 1/5 and starts the countdown. After 30
            // seconds it reads 00:30, so the wait is a minute.
            Host.Program.Command("press GetAdCoinButton");
            Assert.Equal(100, Coin);
            Assert.Equal("1/5", panel.numText.text);
            Assert.True(panel.daojishiObj.activeSelf);
            Engine.RunSeconds(30f);
            Assert.Equal("00:30", panel.timeText.text);
            // Each BtnCoin pays through an ad a couple of frames later. Five presses add 400,
            // because the day's limit of five stops the last one.
            for (int i = 0; i < 5; i++)
            {
                panel.BtnCoin();
                Engine.RunFrames(2);
            }
            Assert.Equal(500, Coin);
            Assert.Equal("5/5", panel.numText.text);
            // After the minute the countdown object hides.
            Engine.RunSeconds(61.5f);
            Assert.False(panel.daojishiObj.activeSelf);

            // Today's count stays at a restart; the next day it starts again.
            PlayerPrefs.Save();
            Host.Program.Start("MAINUI");
            // After a restart the day's count of five still holds, so a press pays nothing.
            World.Hub.rewadCoinPanel.BtnCoin();
            Engine.RunFrames(2);
            Assert.Equal(("5/5", 500), (World.Hub.rewadCoinPanel.numText.text, Coin));
            // Moving rewardcoinData back a day resets the count to 0/5, and the next press pays
            // 100.
            NextDay("rewardcoinData");
            Assert.Equal("0/5", World.Hub.rewadCoinPanel.numText.text);
            World.Hub.rewadCoinPanel.BtnCoin();
            Engine.RunFrames(2);
            Assert.Equal(("1/5", 600), (World.Hub.rewadCoinPanel.numText.text, Coin));
        }

        [Fact]
        public void SwipesSpinTheSpinnerUntilItStopsOrSwipesRunOutAndRestartPays()
        {
            World.Fresh("MAINUI");
            World.Hub.ShowHideSpeedPanel(true);
            World.Hub.funJiayPanel.ShowJieYaPanel(true);
            // A frame lets the spinner panel set up before the spinner is found.
            Engine.RunFrames(1);
            SpinnerControl spinner = World.Find<SpinnerControl>();
            // Swipes are given as start and end screen points. Two long horizontal ones spin it
            // faster than 100 degrees a second, Rigidbody2D's unit, and leave 3 swipes.
            Host.Program.Command("swipe 100 500 900 500");
            Host.Program.Command("swipe 100 500 500 500");
            Assert.True(spinner.GetComponent<Rigidbody2D>().angularVelocity > 100f);
            Assert.Equal("3", spinner.swipeLeftText.GetComponent<UnityEngine.UI.Text>().text);
            // Waits up to 30 s for the spin to end. The turns are then saved under funmaxjieya as
            // the best and shown as the maximum.
            Assert.True(Engine.RunUntil(() => spinner.EndSpinningButton.activeSelf, 30f));
            int turns = int.Parse(spinner.quanshuText.text);
            Assert.True(turns > 1);
            Assert.Equal(turns, PlayerPrefs.GetInt("funmaxjieya"));
            Assert.Equal(turns.ToString(), spinner.maxQuanshuTxt.text);
            // Restarting by ad pays 40 and hides finishText.
            Host.Program.Command("press RestartAdButton");
            Assert.Equal(40, Coin);
            Assert.False(spinner.finishText.activeSelf);

            // Six short swipes, each with a fifth argument of 0.1, use up the swipes, and
            // finishText shows.
            for (int i = 0; i < 6; i++)
            {
                Host.Program.Command("swipe 100 500 200 500 0.1");
            }
            Assert.True(spinner.finishText.activeSelf);
            Assert.True(Engine.RunUntil(() => spinner.EndSpinningButton.activeSelf, 30f));
            // The weaker spin ends below the best, so funmaxjieya keeps the old count.
            Assert.True(int.Parse(spinner.quanshuText.text) < turns);
            Assert.Equal(turns, PlayerPrefs.GetInt("funmaxjieya"));
            // A restart without the ad pays 20, taking 40 to 60.
            spinner.ReStartGame(false);
            Assert.Equal(60, Coin);
        }

        [Fact]
        public void ToysAreBoughtUnlockedByAdOrPutInUseAndKeptInPlayerPrefs()
        {
            World.Fresh("MAINUI");
            World.Hub.ShowHideSpeedPanel(true);
            World.Hub.funJiayPanel.ShowJieYaPanel(true);
            // The static spin is cleared, as in the back test, so ChangeModel opens the toy list.
            SpinnerControl.angularVelocity = 0;
            World.Hub.funJiayPanel.ChangeModel();
            FunJieYaAllToys toys = World.Hub.funJiayPanel.funJieYaAllToys;
            // With no coins, buying toy 2 offers the ad reward, which pays 100, instead of a
            // confirm.
            toys.CoinBtnToy(2);
            Assert.True(World.Hub.confimRewaPanel.adObj.activeSelf);
            Assert.False(World.Hub.confirmJifenPanel.gameObject.activeSelf);
            Host.Program.Command("press AdCoinOfferButton");
            Assert.Equal(100, Coin);
            toys.CoinBtnToy(2);
            // Toy 2 costs 30, leaving 70. The asserts check only the start of the saved string.
            Assert.Equal("30", World.Hub.confirmJifenPanel.coinText.text);
            Host.Program.Command("press ConfirmButton");
            Assert.Equal(70, Coin);
            Assert.StartsWith("2,0,1,3,3,0", toys.GetJieYaToys());
            // The first press on child1 changes the saved string but pays nothing. The second puts
            // toy 1 in use: its model shows, toy 0's hides, and the two buttons take images from
            // curUseImgs.
            Host.Program.Command("press child1");
            Assert.Equal(70, Coin);
            Assert.StartsWith("2,1,1,3,3,0", toys.GetJieYaToys());
            Host.Program.Command("press child1");
            Assert.StartsWith("1,2,1,3,3,0", toys.GetJieYaToys());
            Assert.True(toys.toyModels[1].activeSelf);
            Assert.False(toys.toyModels[0].activeSelf);
            Assert.Same(toys.curUseImgs[1], GameObject.Find("child1").GetComponent<UnityEngine.UI.Image>().sprite);
            Assert.Same(toys.curUseImgs[0], GameObject.Find("child0").GetComponent<UnityEngine.UI.Image>().sprite);
            // onBtnToy(3), then onBtnToy(1), leave the saved string unchanged.
            toys.onBtnToy(3);
            toys.onBtnToy(1);
            Engine.RunFrames(2);
            Assert.StartsWith("1,2,1,3,3,0", toys.GetJieYaToys());

            PlayerPrefs.Save();
            // After a restart the fun panel reads the same string back and shows toy 1's model.
            Host.Program.Start("MAINUI");
            World.Hub.ShowHideSpeedPanel(true);
            Engine.RunFrames(1);
            Assert.StartsWith("1,2,1,3,3,0", World.Hub.funJiayPanel.funJieYaAllToys.GetJieYaToys());
            Assert.True(World.Hub.funJiayPanel.funJieYaAllToys.toyModels[1].activeSelf);
        }

        [Fact]
        public void SetAdCoinPaysByInterstitialOrWatchedVideoAndAFlagPaysTheMovieOnce()
        {
            World.Fresh("MAINUI");
            // With one argument the coins come at once. With false they come a couple of frames
            // later.
            World.Hub.SetAdCoin(20);
            Assert.Equal(20, Coin);
            World.Hub.SetAdCoin(40, false);
            Assert.Equal(20, Coin);
            Engine.RunFrames(2);
            Assert.Equal(60, Coin);

            // isAdPlayMovieUnlock makes the next video unlock the movie instead of paying. The
            // lock hides and the flag clears, so the following video pays 50 again.
            World.Hub.isAdPlayMovieUnlock = true;
            World.Hub.SetAdCoin(50, false);
            Engine.RunFrames(2);
            Assert.Equal(60, Coin);
            Assert.True(WUtil.GetMovideUnlock());
            Assert.False(World.Hub.speedPanel.lockObk.activeSelf);
            Assert.False(World.Hub.isAdPlayMovieUnlock);
            World.Hub.SetAdCoin(50, false);
            Engine.RunFrames(2);
            Assert.Equal(110, Coin);

            // With ADS_OFF set, a video payout adds nothing.
            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            World.Hub.SetAdCoin(50, false);
            Engine.RunFrames(2);
            Assert.Equal(110, Coin);
        }
    }
}
