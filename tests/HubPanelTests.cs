// The hub's panels on the MAINUI scene: aim game, speed game, my toys, the small panels (video, shop, head),
// achievements, alerts and tips; then the rules they rest on (toy costs, achievement tiers,
// the speed game's settlement).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = UIBackState.MyUiState;

namespace Tests
{
    /// <summary>
    /// Each test begins with World.Fresh on MAINUI, so the coin total starts at zero, as the
    /// purchase test's 1000 − 400 = 600 shows. Every WUtil.GetCoin check therefore reads only what
    /// that test earned or spent.
    /// </summary>
    public class HubPanelTests
    {
        /// <summary>
        /// Sends Escape through the host, as a player's back press would, then checks the back
        /// state the hub moves to. Callers pass the state one level above the panel that is open.
        /// </summary>
        static void Back(State expected)
        {
            Host.Program.Command("key Escape");
            Assert.Equal(expected, World.Hub.backState);
        }

        [Fact]
        public void AimGameFiresOnTheSliderAngleWinsOrFailsPaysAndStartsANewRound()
        {
            World.Fresh("MAINUI");
            // The aim game opens from the fun panel, so that panel is shown first. The later
            // Escape returns to the fun panel's state.
            World.Hub.ShowHideSpeedPanel(true);
            World.Hub.funKaoYanLiPanel.ShowKaoYanLiPanel(true);
            FunKaoYanLiMgr game = World.Hub.funKaoYanLiPanel.funKaoYanlmgr;
            TestKaoyanli shot = game.kaoYanLiAnimMgr;
            Assert.Equal(State.funkaoyanliPanel, World.Hub.backState);

            // Waits up to ten seconds of game time for the slider's isFire flag. Firing while it
            // is set wins, and 1.5 seconds let the result object appear.
            Assert.True(Engine.RunUntil(() => game.guangSliderMgr.isFire, 10f));
            game.Fire();
            Engine.RunSeconds(1.5f);
            Assert.True(shot.successObj.activeSelf);
            // The ad choice on a win pays 40 and closes the success object.
            Host.Program.Command("press AimAdCoins");
            Assert.Equal(40, WUtil.GetCoin());
            Assert.False(shot.successObj.activeSelf);

            // Firing while isFire is off misses. Both objects are checked, so a miss shows only
            // failObj.
            Assert.True(Engine.RunUntil(() => !game.guangSliderMgr.isFire, 10f));
            game.Fire();
            Engine.RunSeconds(1.5f);
            Assert.True(shot.failObj.activeSelf);
            Assert.False(shot.successObj.activeSelf);
            // Trying again after a miss pays nothing and moves the shot back to its local origin.
            Host.Program.Command("press AimAgain");
            Assert.Equal(40, WUtil.GetCoin());
            Assert.Equal(Vector3.zero, shot.transform.localPosition);

            Assert.True(Engine.RunUntil(() => game.guangSliderMgr.isFire, 10f));
            game.Fire();
            Engine.RunSeconds(1.5f);
            // The plain coin button after a win adds 20, taking 40 to 60, half of what the ad
            // choice paid.
            Host.Program.Command("press AimCoins");
            Assert.Equal(60, WUtil.GetCoin());
            // Escape leaves the aim game for the fun panel and hides its root object.
            Back(State.funpanel);
            Assert.False(World.Hub.funKaoYanLiPanel.funKaoYanLiObj.activeSelf);
        }

        // Quick shakes from the host (each accel a frame) until the round ends; the best after it.
        static int PlayRound(SPeedGunPanel speed, int shakes)
        {
            // Right after the start the countdown text reads 3. After 4.1 seconds it has passed
            // zero, and firstSpeed shows that the round is taking input.
            speed.StartEnterGame();
            Assert.Equal("3", speed.countTxt.text);
            Engine.RunSeconds(4.1f);
            Assert.True(speed.phoneMgr.firstSpeed);
            for (int i = 0; i < shakes; i++)
            {
                // A strong x reading alternates with rest, one per command. The callers rely on
                // more shakes giving a higher score.
                Host.Program.Command(i % 2 == 0 ? "accel 2 0 0" : "accel 0 0 0");
            }
            // Eleven more seconds run past the round's end. firstSpeed then drops and the
            // play-again object shows.
            Engine.RunSeconds(11f);
            Assert.False(speed.phoneMgr.firstSpeed);
            Assert.True(speed.showAgainObj.activeSelf);
            // Returns the stored best, not this round's own score, so a weaker later round would
            // return the earlier value.
            return WUtil.GetMyScore();
        }

        [Fact]
        public void SpeedGameCountsDownScoresShakesKeepsTheBestPaysAndUnlocksTheMovieByAd()
        {
            World.Fresh("MAINUI");
            SPeedGunPanel speed = World.Hub.speedPanel;
            World.Hub.ShowHideSpeedPanel(true);
            speed.ShowSpeedPanel(true);
            Assert.Equal(State.funspeedPanel, World.Hub.backState);
            // A start before any round shows xinshouObj. PlayRound then starts the game again
            // itself.
            speed.StartEnterGame();
            Assert.True(speed.xinshouObj.activeSelf);

            // Two shakes make a weak round. Its award is read back from the panel text and must
            // lie in the 1 to 15 range that the settlement test pins at its ends.
            int low = PlayRound(speed, 2);
            int coin = int.Parse(speed.coinValue.text);
            Assert.InRange(coin, 1, 15);
            // With false the shown award is paid directly, so the total equals it exactly.
            speed.GetAddCoin(false);
            Assert.Equal(coin, WUtil.GetCoin());

            // Twelve shakes must beat the first round. The panel then shows the new best both as
            // the record and as the current result.
            int best = PlayRound(speed, 12);
            Assert.True(best > low);
            Assert.Equal(best.ToString(), speed.zhanjiValue.text);
            Assert.Equal(best.ToString(), speed.curZhanjiValue.text);

            Back(State.funpanel);
            // Back on the fun panel, lockObk still shows, so the movie is locked until the ad
            // below.
            Assert.True(speed.lockObk.activeSelf);
            // The unlock comes through an ad after a moment of game time. It pays no coins, so the
            // total is still the first round's award.
            speed.PlayMovie();
            Engine.RunSeconds(0.1f);
            Assert.True(WUtil.GetMovideUnlock());
            Assert.False(speed.lockObk.activeSelf);
            Assert.Equal(coin, WUtil.GetCoin());
        }

        [Fact]
        public void TopsDesksAndLaunchersAreBoughtConfirmedEquippedAndShown()
        {
            World.Fresh("MAINUI");
            ToyMgr toys = World.Hub.myToyMgr.toyMgr;
            ToyBtnState own = toys.toyBtnState;
            World.Hub.ShowHideMyToyMgr(true);
            Assert.Equal(State.myToyState, World.Hub.backState);
            // 1000 coins cover all three buys at 100 times the index: 400 + 200 + 300 leaves 100.
            World.Hub.AddCoin(1000);

            // A first call on a locked toy opens the confirm panel with its price. Once the toy is
            // bought, a second call equips it.
            toys.EnimintToyModel(4);
            Assert.Equal("400", World.Hub.confirmJifenPanel.coinText.text);
            World.Hub.confirmJifenPanel.Confirm();
            Assert.Equal(600, WUtil.GetCoin());
            Assert.False(own.toyLocks[4].activeSelf);
            // The tip joins a fixed text with the bought toy's entry in toyNames.
            Assert.Equal("恭喜，你获得了" + toys.toyNames[4], World.Hub.tipMsgMgr.msgTxt.text);
            toys.EnimintToyModel(4);
            // Three seconds pass before the in-use marker and the shared material are checked.
            Engine.RunSeconds(3f);
            Assert.True(own.toyUses[4].activeSelf);
            Assert.Same(toys.toyModels[4], toys.curToyMaterila.material);

            // ShowPaperState(1) switches to desks and ShowPaperState(2) to launchers. On each tab,
            // one call plus Confirm buys and a second call equips.
            World.Hub.myToyMgr.ShowPaperState(1);
            toys.ChangeDeskModel(2);
            World.Hub.confirmJifenPanel.Confirm();
            toys.ChangeDeskModel(2);
            // Equipping desk 2 hides desk 0, so one desk model shows at a time.
            Assert.True(toys.deskModels[2].activeSelf);
            Assert.False(toys.deskModels[0].activeSelf);

            World.Hub.myToyMgr.ShowPaperState(2);
            toys.ChangeGunModel(3);
            World.Hub.confirmJifenPanel.Confirm();
            toys.ChangeGunModel(3);
            Assert.True(toys.showRotateGunObjs[3].activeSelf);
            Assert.True(own.gunUses[3].activeSelf);
            Assert.Equal(100, WUtil.GetCoin());
        }

        [Fact]
        public void VideoTabsAndUrlsTheShopUrlAndAGuestsHeadOpensLogin()
        {
            World.Fresh("MAINUI");
            World.Hub.ShowHideVideoPanel(true);
            // BtnPaper(2) shows that video list and hides the first one.
            World.Hub.videoPanel.BtnPaper(2);
            Assert.True(World.Hub.videoPanel.videoList[2].activeSelf);
            Assert.False(World.Hub.videoPanel.videoList[0].activeSelf);
            // Each URL that is opened shows up in the engine log, which the two asserts search.
            World.Hub.videoPanel.PlayVideoUrl("https://v.example/2");
            World.Hub.toyShopPanel.OpenTaoBaoUrl("https://shop.example/tops");
            Assert.Contains(Engine.Log, l => l.Contains("open https://v.example/2"));
            Assert.Contains(Engine.Log, l => l.Contains("open https://shop.example/tops"));

            // The player starts as a guest, so asking for the head panel opens the login panel
            // instead.
            World.Hub.ShowHeadPanel(true);
            Assert.False(World.Hub.headPanel.gameObject.activeSelf);
            Assert.True(World.Hub.loginpanel.gameObject.activeSelf);
        }

        static UIAchievement Card(int i)
        {
            // Card i is child i of the first stacked panel. The tests pair Card(i) with
            // achievements[i].
            return World.Hub.achievePanel.stack.StackPanels[0].GetChild(i).GetComponent<UIAchievement>();
        }

        [Fact]
        public void AchievementCardsShowProgressAndAClaimPaysAndPassesTheTier()
        {
            World.Fresh("MAINUI");
            // Claims go through once STUB_SERVER is set. The tiers test shows that a claim is
            // refused while it is unset, as World.Fresh leaves it.
            Environment.SetEnvironmentVariable("STUB_SERVER", "http://127.0.0.1:9");
            AchievementInfromation info = World.Hub.achievePanel.achievements[0];
            // The count is the first target plus one step, so two tiers are reached:
            // achivementCount, then achivementCount + addNum.
            int count = info.achivementCount + info.addNum;
            PlayerPrefs.SetInt(info.Key, count);
            World.Hub.achievePanel.ShowAcievepanel(true);
            Assert.Equal(State.achievePanel, World.Hub.backState);
            UIAchievement card = Card(0);
            // Progress reads as count, " / ", then the current target. The next card is not
            // reached, so only this card's icon shows.
            Assert.Equal(count + " / " + info.achivementCount, card.TextProgress.text);
            Assert.True(card.ActivationIcon.activeSelf);
            Assert.False(Card(1).ActivationIcon.activeSelf);
            // The panel's red point shows while a claim is open.
            Assert.True(World.Hub.achievePanel.redPoint.activeSelf);

            // Two claims pay two rewards and save _progress as 2. The shown target moves on to
            // count + addNum, which the count has not reached, so the icon and red point go off.
            card.GetReward();
            card.GetReward();
            Assert.Equal(2 * info.RewardCoin, WUtil.GetCoin());
            Assert.Equal(2, PlayerPrefs.GetInt(info.Key + "_progress"));
            Assert.Equal(count + " / " + (count + info.addNum), card.TextProgress.text);
            Assert.False(card.ActivationIcon.activeSelf);
            Assert.False(World.Hub.achievePanel.redPoint.activeSelf);
            // A claim below the target pays nothing.
            card.GetReward();
            Assert.Equal(2 * info.RewardCoin, WUtil.GetCoin());
        }

        static T Field<T>(object o, string name)
        {
            // Reads a non-public instance field by reflection. A wrong name makes GetField return
            // null, and the GetValue call then throws.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void AlertsAndTipsShowTheirTextAndHideAgain()
        {
            World.Fresh("MAINUI");
            TipMsgMgr tip = World.Hub.tipMsgMgr;
            // A second tip 0.6 s after the first replaces the text. The tip is still shown 0.6 s
            // after the second one and gone 1.1 s after it.
            World.Hub.ShowTipMsg("first");
            Assert.True(tip.gameObject.activeSelf);
            Engine.RunSeconds(0.6f);
            World.Hub.ShowTipMsg("second");
            Assert.Equal("second", tip.msgTxt.text);
            Engine.RunSeconds(0.6f);
            Assert.True(tip.gameObject.activeSelf);
            Engine.RunSeconds(0.5f);
            Assert.False(tip.gameObject.activeSelf);

            // The second argument is how long the alert lasts: it is shown at 1.9 s and gone by
            // 2.1 s.
            AlertText.Instance.ShowTextAlert("alert", 2f);
            GameObject box = Field<GameObject>(AlertText.Instance, "GameObjectParent");
            Assert.True(box.activeSelf);
            Assert.Equal("alert", Field<Text>(AlertText.Instance, "TextAlert").text);
            Engine.RunSeconds(1.9f);
            Assert.True(box.activeSelf);
            Engine.RunSeconds(0.2f);
            Assert.False(box.activeSelf);
        }

        [Fact]
        public void ToyCostsAreAHundredTimesTheIndexAndShortCoinsOfferTheAdReward()
        {
            World.Fresh("MAINUI");
            ToyMgr toys = World.Hub.myToyMgr.toyMgr;
            World.Hub.ShowHideMyToyMgr(true);
            // 199 is one short of desk 2's price of 200, so no confirm panel opens. The reward
            // panel offers ad coins instead and shows WUtil.coinValue.
            World.Hub.AddCoin(199);
            toys.ChangeDeskModel(2);
            Assert.False(World.Hub.confirmJifenPanel.gameObject.activeSelf);
            Assert.Equal(WUtil.coinValue.ToString(), World.Hub.confimRewaPanel.coinText.text);
            Assert.True(World.Hub.confimRewaPanel.adObj.activeSelf);
            // The ad pays 100 after a short wait, taking 199 to 299.
            World.Hub.confimRewaPanel.GetAdCoin();
            Engine.RunSeconds(0.1f);
            Assert.Equal(299, WUtil.GetCoin());
            // 299 is one short of launcher 3's 300, so the offer opens again and its close button
            // shuts it.
            toys.ChangeGunModel(3);
            Assert.False(World.Hub.confirmJifenPanel.gameObject.activeSelf);
            Host.Program.Command("press RewardCloseButton");
            Assert.False(World.Hub.confimRewaPanel.gameObject.activeSelf);

            // The total is now exactly 300, and a price equal to the total opens the confirm
            // panel.
            World.Hub.AddCoin(1);
            toys.ChangeGunModel(3);
            Assert.Equal("300", World.Hub.confirmJifenPanel.coinText.text);
            // Cancelling spends nothing, and the launcher's saved entry stays "0".
            Host.Program.Command("press CancelButton");
            Assert.False(World.Hub.confirmJifenPanel.gameObject.activeSelf);
            Assert.Equal(300, WUtil.GetCoin());
            Assert.Equal("0", toys.toyBtnState.GetGUnData()[3]);
            // Buying then takes all 300.
            toys.ChangeGunModel(3);
            World.Hub.confirmJifenPanel.Confirm();
            Assert.Equal(0, WUtil.GetCoin());

            // Switching to launcher 0 and back to the owned 3 equips it without a confirm. The
            // equipped index is saved under fasheqiui.
            toys.ChangeGunModel(0);
            toys.ChangeGunModel(3);
            Assert.False(World.Hub.confirmJifenPanel.gameObject.activeSelf);
            Assert.Equal(3, PlayerPrefs.GetInt("fasheqiui"));
            // Init rebuilds the locks from saved data: launcher 3 is open, while launcher 1, never
            // bought, stays locked.
            toys.Init();
            Assert.False(toys.toyBtnState.gunLocks[3].activeSelf);
            Assert.True(toys.toyBtnState.gunLocks[1].activeSelf);
        }

        [Fact]
        public void AchievementTargetsGrowPerTierAndClaimsNeedTheNetworkAndATarget()
        {
            World.Fresh("MAINUI");
            AchievePanel panel = World.Hub.achievePanel;
            // Each row holds achivementCount, addNum, the saved _progress and the saved count. Row
            // 0's target of 25 matches 10 plus three tiers of 5, and with 24 counted the icon
            // stays off.
            int[,] set = { { 10, 5, 3, 24 }, { 10, 0, 3, 16 } };
            for (int i = 0; i < 2; i++)
            {
                AchievementInfromation info = panel.achievements[i];
                info.achivementCount = set[i, 0];
                info.addNum = set[i, 1];
                PlayerPrefs.SetInt(info.Key + "_progress", set[i, 2]);
                PlayerPrefs.SetInt(info.Key, set[i, 3]);
            }
            panel.ShowAcievepanel(true);
            Assert.Equal("24 / 25", Card(0).TextProgress.text);
            Assert.False(Card(0).ActivationIcon.activeSelf);
            // Row 1, with addNum 0, shows a target of 16 that its count of 16 meets. It is
            // claimable, and the red point lights.
            Assert.Equal("16 / 16", Card(1).TextProgress.text);
            Assert.True(Card(1).ActivationIcon.activeSelf);
            Assert.True(panel.redPoint.activeSelf);

            // With STUB_SERVER unset, the claim raises the network alert and changes neither coins
            // nor _progress.
            Card(1).GetReward();
            Assert.Equal("需要网络连接!", Field<Text>(AlertText.Instance, "TextAlert").text);
            Assert.Equal(0, WUtil.GetCoin());
            Assert.Equal(3, PlayerPrefs.GetInt(panel.achievements[1].Key + "_progress"));
            Environment.SetEnvironmentVariable("STUB_SERVER", "http://127.0.0.1:9");
            // ClaimButton 1 pays nothing. ClaimButton 2 pays achievements[1]'s reward, and the
            // shown target then moves to 20.
            Host.Program.Command("press ClaimButton 1");
            Assert.Equal(0, WUtil.GetCoin());
            Host.Program.Command("press ClaimButton 2");
            Assert.Equal(panel.achievements[1].RewardCoin, WUtil.GetCoin());
            Assert.Equal("16 / 20", Card(1).TextProgress.text);
            Assert.False(panel.redPoint.activeSelf);
        }

        [Fact]
        public void SpeedRoundPaysByItsBestSpeedAndTheAdsStateChoosesThePayout()
        {
            World.Fresh("MAINUI");
            SPeedGunPanel speed = World.Hub.speedPanel;
            World.Hub.ShowHideSpeedPanel(true);
            // The stored best is 3000. Of the three rounds only 9000 beats it, so the best ends at
            // 9000 and the 2600 round leaves it alone.
            WUtil.SetMyScore(3000);
            // Award by the round's maxCount: 100 gives 1, 9000 gives 15, 2600 gives 8.
            // AgainShowModel shows the award and resets maxCount to 0.
            foreach (var (score, coin) in new[] { (100, 1), (9000, 15), (2600, 8) })
            {
                speed.phoneMgr.maxCount = score;
                speed.AgainShowModel();
                Assert.Equal(coin.ToString(), speed.coinValue.text);
                Assert.Equal(0, speed.phoneMgr.maxCount);
            }
            Assert.Equal(9000, WUtil.GetMyScore());

            // With ads on, two plain collects of the last award (8) pay 16, but only one
            // interstitial is logged.
            World.Hub.isAdOpen = true;
            speed.GetAddCoin(false);
            speed.GetAddCoin(false);
            Assert.Equal(16, WUtil.GetCoin());
            Assert.Single(Engine.Log.FindAll(l => l.Contains("interstitial")));
            // True pays through a rewarded ad a moment later: 16, twice the 8 award.
            speed.GetAddCoin(true);
            Engine.RunSeconds(0.1f);
            Assert.Equal(32, WUtil.GetCoin());
            // With ads off, a plain collect pays 8 again, taking 32 to 40.
            World.Hub.isAdOpen = false;
            speed.GetAddCoin(false);
            Assert.Equal(40, WUtil.GetCoin());
        }
    }
}
