/*
 * Drives the Menu scene through host commands. It checks the daily bonus, buying and selecting
 * gyros and stages, store and ad rewards, settings, and how UserData and LoginData persist.
 * Menu(coins) sets up a returning player who has logged in today and has finished training, so
 * neither the bonus panel nor the Training scene gets in the way. Reload recreates UserData from
 * its save file, so any value read afterwards proves that the change was written to disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Gyro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GyroMenuTests
    {
        // The player's input as the host delivers it; each runs half a second of frames.
        static void Do(string command)
        {
            Host.Program.Command(command);
        }

        static int Coins
        {
            get { return UserData.Instance.GetCoins(); }
        }

        /// <summary>
        /// Recreating the singleton reads the save file again, so any unsaved in-memory change is
        /// lost.
        /// </summary>
        static void Reload()
        {
            UserData.Destroy();
            UserData.Create();
        }

        // A returning player (training done, already in today) with these coins, the enter animation skipped.
        static void Menu(int coins)
        {
            World.Fresh("Menu");
            LoginData.Instance.UpdateLoginDate(DateTime.Today);
            UserData.Instance.AddCoins(coins);
            // ftueLevel 2 means training is done, so PlayButton opens stage selection instead of
            // loading Training.
            UserData.Instance.ftueLevel = 2;
            Do("touch");
        }

        [Fact]
        public void MenuAnimationEndsInTheDailyBonusForTheRunOfDaysPaidOnceADay()
        {
            World.Fresh();
            // Logins two days ago and yesterday, then today's start, make a run of three days.
            LoginData.Instance.UpdateLoginDate(DateTime.Today.AddDays(-2));
            LoginData.Instance.UpdateLoginDate(DateTime.Today.AddDays(-1));
            LoginData.Instance.Save();
            Host.Program.Start("Menu");
            // The bonus panel is still hidden at 4 seconds and shows by 6.5 seconds, after the
            // menu animation.
            Engine.RunSeconds(4f);
            Assert.False(World.Active("DailyBonusPanel"));

            Engine.RunSeconds(2.5f);
            Assert.True(World.Active("DailyBonusPanel"));
            Assert.Equal(3, LoginData.Instance.ContinuousLoginDays);
            // A three-day run pays 60 coins and marks three cells as gained.
            Assert.Equal(60, Coins);
            Assert.Equal("60", World.Text("CoinNumber"));
            Assert.Equal(3, GameObject.Find("Cells").transform.Cast<Transform>().Count(c => c.GetComponent<DailyBonusCell>().gainedMark.activeSelf));

            // A second start on the same day shows no panel and pays nothing more.
            Host.Program.Start("Menu");
            Engine.RunSeconds(6f);
            Assert.False(World.Active("DailyBonusPanel"));
            Assert.Equal(60, Coins);
        }

        [Fact]
        public void BuyingAGyroTakesItsPriceTooFewCoinsOpenTheAdDialogAndSelectSavesIt()
        {
            Menu(400);
            Do("press GyroButton");
            // Dragging 300 px moves past half a tray, to gyro "2".
            Do("drag GyroPan 300");
            Do("press BuyGyroButton");
            // 400 - 100 = 300, the price of gyro "2".
            Assert.Equal(100, Coins);
            Assert.True(UserData.Instance.CanEquipGyro("2"));
            Assert.True(World.Active("GetNewGyroPanel"));
            Assert.Equal("100", World.Text("CoinNumber"));
            Engine.RunSeconds(2f);
            Do("touch");

            Do("drag GyroPan 300");
            // Gyro "3" costs more than the remaining 100 coins, so no coins are taken and the
            // ad-coins dialog opens.
            Do("press BuyGyroButton");
            Assert.Equal(100, Coins);
            Assert.False(UserData.Instance.CanEquipGyro("3"));
            Assert.True(World.Active("GetDailyCoinsDialog(Clone)"));

            Do("drag GyroPan -300");
            Do("press SelectGyroButton");
            Assert.True(World.Active("MainPanel"));
            // The preview's private loadedId is read by reflection to confirm that it now shows
            // gyro "2".
            Assert.Equal("2", typeof(GyroPreview).GetField("loadedId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(World.Find<GyroPreview>()));
            Reload();
            Assert.Equal("2", UserData.Instance.GetEquippedGyroId());
        }

        [Fact]
        public void BuyingAStageTakesItsPriceAndStartGameSavesTheChoiceAndLoadsBattle()
        {
            World.Fresh("Menu");
            Do("touch");
            // On a fresh save, training is not done, so Play loads Training.
            Do("press PlayButton");
            Assert.Equal("Training", SceneManager.GetActiveScene().name);

            // Back from training (the day's bonus of 20 paid) the stage panel stays.
            Host.Program.Start("Menu");
            // With today's bonus of 20 plus these 580 the player has 600 coins. Buying stage "2"
            // leaves 100, so it costs 500.
            UserData.Instance.AddCoins(580);
            Do("touch");
            Do("press PlayButton");
            Do("press NextStageButton");
            Do("press BuyStageButton");
            Assert.Equal(100, Coins);
            Assert.True(UserData.Instance.CanSelectStage("2"));
            Assert.Equal("100", World.Text("CoinNumber"));
            Do("press NextStageButton");
            // Stage "3" is unaffordable with 100 coins and opens the ad-coins dialog instead.
            Do("press BuyStageButton");
            Assert.Equal(100, Coins);
            Assert.True(World.Active("GetDailyCoinsDialog(Clone)"));

            Do("press PreviousStageButton");
            Do("press SelectStageButton");
            // Stage "2" is selected with ease level 2, and the battle starts with three players.
            // Both choices survive a reload.
            Do("press EaseButton2");
            Do("press StartButton");
            Assert.Equal("Battle", SceneManager.GetActiveScene().name);
            Assert.Equal(3, GameSettings.activeSettings.playerList.Count);
            Reload();
            Assert.Equal("2", UserData.Instance.GetSelectedStageId());
            Assert.Equal(2, UserData.Instance.GetStageEaseLevel());
        }

        [Fact]
        public void StorePurchasesAnswerUnpaidAnAdPaysItsPackAndRestoreEndsLoading()
        {
            Menu(0);
            Do("press StoreButton");
            Assert.True(World.Active("StorePanel"));
            Assert.False(World.Active("LoadingUI(Clone)"));
            Do("press CoinPack1");
            PaymentMessage message = World.Find<PaymentMessage>();
            // The coin pack purchase is answered as failed, and the message shows its failure
            // sprite.
            Assert.Same(message.resultFailure, message.result.sprite);
            Do("press NoAdsButton");
            Assert.Equal(0, Coins);
            Assert.False(UserData.Instance.IsNoAdsUnlocked());

            // A rewarded ad pays 60 coins, shown both in the pack's number and in the coin
            // counter.
            Do("press AdPack");
            Assert.Equal(60, Coins);
            Assert.Equal("+60", World.Text("Number"));
            Assert.Equal("60", World.Text("CoinNumber"));
            // The day's last rewarded ad (of 50) hides the ad pack.
            for (int i = 2; i < LoginData.kMaxRewardAdsPerDay; i++)
            {
                LoginData.Instance.AddRewardedAds();
            }
            Do("press AdPack");
            Assert.Equal(120, Coins);
            Assert.False(World.Active("AdPack"));

            // Restoring purchases shows the loading overlay, which is gone within two frames.
            World.Find<StorePanel>().RestorePurchased();
            Assert.True(World.Active("LoadingUI(Clone)"));
            Engine.RunFrames(2);
            Assert.False(World.Active("LoadingUI(Clone)"));

            // Paid, as only a test may answer: the no-ads unlock is saved and its button goes.
            var finished = (Action<string, bool, string>)typeof(IAPStore)
                .GetField("onPurchaseFinished", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            finished("no_ads", true, null);
            Engine.RunFrames(2);
            // The unlock button is destroyed, "Unlocked" shows, coins are untouched, and the
            // unlock survives a reload.
            Assert.False(World.Find<StorePanel>().noAdsLoader.unlockButton);
            Assert.True(World.Active("Unlocked"));
            Assert.Equal(120, Coins);
            Reload();
            Assert.True(UserData.Instance.IsNoAdsUnlocked());
        }

        [Fact]
        public void AdCoinsDialogPaysAHundredAnAdAtMostFiveADay()
        {
            Menu(0);
            Do("press GetCoinsButton");
            // Six presses pay only five times: 5 × 100 = 500. The button is then disabled.
            for (int i = 0; i < 6; i++)
            {
                Do("press WatchAdButton");
            }
            Assert.Equal(500, Coins);
            Assert.Equal("500", World.Text("CoinNumber"));
            Assert.Equal("5/5", World.Text("RemainTimes"));
            Assert.False(World.Find<GetDailyCoinsDialog>().watchAdButton.interactable);

            // The next day's bonus starts the count again.
            LoginData.Instance.UpdateLoginDate(DateTime.Today.AddDays(-1));
            LoginData.Instance.UpdateBonusDate(DateTime.Today.AddDays(-1));
            Host.Program.Start("Menu");
            Do("touch");
            Do("press GetCoinsButton");
            Assert.Equal("0/5", World.Text("RemainTimes"));
            Do("press WatchAdButton");
            // The new day's bonus of 40 plus one ad of 100 is added to the earlier 500.
            Assert.Equal(500 + 40 + 100, Coins);
        }

        [Fact]
        public void SettingsToggleSoundAndControlTypeAndSaveTheControlType()
        {
            Menu(0);
            Do("press SettingsButton");
            SettingsPanel settings = World.Find<SettingsPanel>();
            Do("press SoundButton");
            Do("press ControlButton");
            // One press of each button pauses audio and switches control to the pad, and both
            // button sprites change.
            Assert.True(AudioListener.pause);
            Assert.Same(settings.noSoundIcon, settings.soundButton.sprite);
            Assert.Same(settings.padIcon, settings.controlButton.sprite);
            Reload();
            // Only the control type is checked after the reload.
            Assert.Equal(UserData.kControlTypePad, UserData.Instance.GetControlType());

            // A second press of each button turns sound back on and returns control to rotate.
            Do("press SoundButton");
            Do("press ControlButton");
            Assert.False(AudioListener.pause);
            Reload();
            Assert.Equal(UserData.kControlTypeRotate, UserData.Instance.GetControlType());
        }

        [Fact]
        public void UserDataLoadsOlderVersionFiles()
        {
            World.Fresh();
            foreach (int version in new[] { 1, 2 })
            {
                // The file is written by hand in UserData's binary layout for each older version.
                using (var w = new BinaryWriter(File.Create(UserData.DefaultFilePath)))
                {
                    w.Write(version);
                    w.Write(250);
                    w.Write(2);
                    w.Write("1");
                    w.Write("3");
                    w.Write(1);
                    // Only version 2 writes this extra block. The asserts show version 1 loads
                    // stage "1" and version 2 loads stage "2".
                    if (version == 2)
                    {
                        w.Write(2);
                        w.Write("1");
                        w.Write("2");
                        w.Write(1);
                    }
                    w.Write(true);
                    w.Write(UserData.kControlTypePad);
                    w.Write(2);
                }
                Reload();
                UserData u = UserData.Instance;
                Assert.Equal(250, u.GetCoins());
                Assert.Equal("3", u.GetEquippedGyroId());
                Assert.Equal(version == 1 ? "1" : "2", u.GetSelectedStageId());
                // Neither version stores an ease level, so it loads as 0.
                Assert.Equal(0, u.GetStageEaseLevel());
                Assert.True(u.IsNoAdsUnlocked());
                Assert.Equal(UserData.kControlTypePad, u.GetControlType());
                Assert.Equal(2, u.ftueLevel);
            }
        }

        [Fact]
        public void LoginDataCountsConsecutiveDaysUpToSevenAndKeepsThemAcrossARestart()
        {
            World.Fresh();
            LoginData data = LoginData.Instance;
            DateTime day = DateTime.Today.AddDays(-20);
            // Nine consecutive days count 1, 2 and so on, but stop at 7.
            for (int i = 0; i < 9; i++)
            {
                data.UpdateLoginDate(day.AddDays(i));
                Assert.Equal(Math.Min(i + 1, 7), data.ContinuousLoginDays);
            }
            // Skipping day 9 breaks the run, so the count restarts at 1. Day 11 makes it 2.
            data.UpdateLoginDate(day.AddDays(10));
            Assert.Equal(1, data.ContinuousLoginDays);
            data.UpdateLoginDate(day.AddDays(11));
            data.UpdateBonusDate(day.AddDays(11));
            data.AddCoinAdsCount();
            data.Save();

            // Engine.Reset clears the engine between Save and Load, so Load must restore every
            // value from what was saved.
            Engine.Reset();
            data.Load();
            Assert.Equal(2, data.ContinuousLoginDays);
            // Day 11 was the last login, so that date is not before it but day 12 is. The bonus is
            // already taken on day 11.
            Assert.False(data.IsLastLoginBeforeDate(day.AddDays(11)));
            Assert.True(data.IsLastLoginBeforeDate(day.AddDays(12)));
            Assert.False(data.IsBonusAvailableAtDate(day.AddDays(11)));
            Assert.Equal(1, data.GetCoinAdsCount());
        }

        [Fact]
        public void StagePreviewFocusesTheNearestStage()
        {
            Menu(0);
            Do("press PlayButton");
            StageSettings focus = World.Find<SelectStagePanel>().stageSettings;
            // 270 px is half a stage.
            foreach ((int dx, string id) in new[] { (-250, "1"), (-300, "2"), (0, "2"), (-2000, "3"), (250, "3"), (3000, "1") })
            {
                Do("drag StagePan " + dx);
                Assert.Equal(id, focus.selectedStage.id);
            }
        }

        [Fact]
        public void GyroRingFocusesTheNearestTray()
        {
            Menu(0);
            Do("press GyroButton");
            MenuGyroRing ring = World.Find<MenuGyroRing>();
            // 135 px is half a tray; the ring turns both ways and wraps; trays after the fourth are empty.
            foreach ((int dx, string id) in new[] { (0, "1"), (120, "1"), (150, "2"), (-300, "1"), (-150, null), (150, "1"), (810, "4"), (0, "4") })
            {
                Do("drag GyroPan " + dx);
                Assert.Equal(id, ring.GetCurrentFocusGyroInfo()?.gyroId);
            }
        }
    }
}
