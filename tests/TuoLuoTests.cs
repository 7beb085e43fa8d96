/*
 * Drives the TuoLuo scene end to end through the host: each test seeds a save in PlayerPrefs,
 * starts the scene, then clicks FairyGUI paths, sends swipe commands or moves objects, steps
 * engine time, and checks UI text, PlayerPrefs and the fields of the GameMainUI singleton.
 * World.Fresh must come first in every test, because it resets the engine and clears ADS_OFF and
 * the other environment settings that later steps set. GameMainUI keeps its windows in statics
 * that outlive a scene, so Open drops them before each start. The helpers wait a fixed time after
 * each click so that transitions finish before the next assertion reads the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TuoLuoTests
    {
        // The host starts scene TuoLuo on a save with this gold and level (and what `more` sets); the
        // windows GameMainUI keeps in statics are dropped, as on a fresh start of the app.
        static GameMainUI Open(int gold, int level, Action more = null)
        {
            // The save is written and flushed before Host.Program.Start, so the scene reads these
            // values when it starts.
            PlayerPrefs.SetInt(DataInfos.Player_total_gold, gold);
            PlayerPrefs.SetInt(DataInfos.Player_level, level);
            PlayerPrefs.SetString(DataInfos.Player_Name, "Bo");
            more?.Invoke();
            PlayerPrefs.Save();
            // With these statics null, the scene builds its windows anew instead of reusing ones
            // left by an earlier test in the same process.
            GameMainUI.gcom_battleui = null;
            GameMainUI.gcom_failedui = null;
            GameMainUI.gcom_selectui = null;
            GameMainUI.gcom_setui = null;
            GameMainUI.gcom_successui = null;
            Host.Program.Start("TuoLuo");
            return GameMainUI.GetInstance();
        }

        /// <summary>
        /// The assertion message is the path, so a failure names the element that could not be
        /// clicked; the 0.5 s afterwards lets the click's tweens and window changes finish.
        /// </summary>
        static void Click(string path)
        {
            Assert.True(GRoot.ClickPath(path), path);
            Engine.RunSeconds(0.5f);
        }

        static string Text(string path)
        {
            // FindPath returns null for an absent element, as the tests check elsewhere, so this
            // throws instead of returning text when the path is missing.
            return GRoot.FindPath(path).text;
        }

        static string Title(GameObject top)
        {
            // Reads the "title" child of the first UIPanel under a top, which is the name label
            // shown over it.
            return top.GetComponentInChildren<UIPanel>().ui.GetChild("title").text;
        }

        static string CameraAt()
        {
            // Compared as the formatted string, so positions match only to the two decimals it
            // prints.
            return Camera.main.transform.position.ToString();
        }

        static void Battle()
        {
            Click("MainUI/btn_game");
            // Added to the click's 0.5 s, this gives 2 s for the camera to move into battle before
            // any check.
            Engine.RunSeconds(1.5f);
        }

        [Fact]
        public void MenuShowsTheSaveAndBuildsTheChosenTopAndArena()
        {
            World.Fresh();
            GameMainUI main = Open(900, 10, () =>
            {
                PlayerPrefs.SetInt(DataInfos.Player_total_reward, 7);
                PlayerPrefs.SetInt(DataInfos.TuoLuoSelect, 3);
                PlayerPrefs.SetInt(DataInfos.SceneSelect, 2);
            });

            // Builds MainUI/txt_name, txt_level, txt_gold and txt_reward and joins their texts
            // with spaces, so "Bo 10 900 7" checks all four fields in that order.
            Assert.Equal("Bo 10 900 7", string.Join(" ", new[] { "name", "level", "gold", "reward" }.Select(n => Text("MainUI/txt_" + n))));
            Assert.Equal("ui://TuoLuo/Thunder", GRoot.FindPath("MainUI/tu_icon").asLoader.url);
            Assert.Equal(("tuoluo3(Clone)", "Player", "Bo"), (main.player.name, main.player.tag, Title(main.player)));
            Assert.Equal("Scene2(Clone)", main.play_scene.name);
        }

        [Fact]
        public void BattleFromTheMenuIsWonByKnockingTheEnemiesOut()
        {
            World.Fresh();
            GameMainUI main = Open(100, 1);
            Battle();
            // The camera has moved from the menu position (0, 6, -8), which it returns to after
            // the round, to the battle position (0, 4, -4).
            Assert.Equal("(0.00, 4.00, -4.00)", CameraAt());
            Assert.True(InputManager.GetInstance().isBattle && CameraManage.GetInstance().isFollowPlayer);
            Assert.Equal(2, main.enemy_list.Count);
            // Each enemy's label must be a Name_zh from the name table InitData loads.
            Assert.All(main.enemy_list, e => Assert.Contains(Title(e), InitData.cfg_nameBase_list.Values.Select(n => n.Name_zh)));
            Assert.Equal("0/2", Text("BattleUI/txt_jisha") + "/" + Text("BattleUI/txt_duishou"));

            // The player's swipe knocks the first enemy onto the arena's edge trigger: a kill.
            Host.Program.Command("swipe 500 900 777 1015 1.0");
            // One kill and one opponent left: the first number counts kills, the second counts
            // enemies still in play.
            Assert.Equal("1/1", Text("BattleUI/txt_jisha") + "/" + Text("BattleUI/txt_duishou"));
            // Two more hits push the second out over the far rim: a kill too.
            Host.Program.Command("swipe 500 900 137 624 1.8");
            Host.Program.Command("swipe 500 900 439 652 1.0");
            Assert.True(GameMainUI.gcom_successui.isShowing);
            Assert.False(GameMainUI.gcom_battleui.isShowing || InputManager.GetInstance().isBattle);
            // Gold is 500 per kill, so 2 kills show +1000.
            Assert.Equal("+1000 2", Text("SuccessUI/txt_jinbi") + " " + Text("SuccessUI/txt_jisha"));

            Click("SuccessUI/btn_jixu");
            Engine.RunSeconds(1f);
            // Continuing banks the win: gold 100 + 1000 = 1100, trophies 0 + 2 kills = 2, and the
            // level goes from 1 to 2, both on screen and in the save.
            Assert.Equal("1100 2 2", Text("MainUI/txt_gold") + " " + Text("MainUI/txt_reward") + " " + Text("MainUI/txt_level"));
            Assert.Equal(2, PlayerPrefs.GetInt(DataInfos.Player_level));
            Assert.Equal("(0.00, 6.00, -8.00)", CameraAt());
        }

        [Fact]
        public void EnemiesNumberTwoPlusOnePerFiveLevelsAndReplaceTheLastRound()
        {
            World.Fresh();
            GameMainUI main = Open(0, 1);
            // Expected count is 2 + level / 5 with integer division: 4 gives 2, 5 gives 3, 12
            // gives 4.
            foreach ((int level, int count) in new[] { (4, 2), (5, 3), (12, 4) })
            {
                // A copy of the previous round's enemies, so the check after the reset can confirm
                // each was destroyed.
                List<GameObject> before = new List<GameObject>(main.enemy_list);
                main.playerDatas.player_level = level;
                main.OnGameReset();
                // One frame runs first because Unity destroys objects at the end of a frame;
                // Assert.False(e) then relies on a destroyed object comparing false.
                Engine.Frame();
                Assert.Equal((count, count), (main.enemy_list.Count, main.enemy_total_number));
                Assert.All(before, e => Assert.False(e));
                Assert.All(main.enemy_list, e => Assert.True(e.CompareTag("enemy") && e.GetComponent<MoveEnemy>()));
            }
        }

        [Fact]
        public void EnemiesOutAreCountedOnceAndKillsNeedAPlayerHitFirst()
        {
            World.Fresh();
            // At level 5 there are three enemies, used here as e[0], e[1] and e[2].
            GameMainUI main = Open(0, 5);
            Battle();
            GameObject[] e = main.enemy_list.ToArray();
            Vector3 edge = new Vector3(-3.3f, 0f, 0f);

            // Hit by the player, then by another enemy: the credit is gone.
            e[0].transform.position = main.player.transform.position + Vector3.right * 0.9f;
            Engine.Frame();
            e[1].transform.position = e[0].transform.position + new Vector3(0f, 0f, 0.9f);
            Engine.Frame();
            e[0].transform.position = edge;
            Engine.RunFrames(2);
            // The total drops from 3 to 2 but kills stay 0: the enemy-on-enemy hit replaced the
            // player's credit.
            Assert.Equal((2, 0), (main.enemy_total_number, main.fire_enemy_number));

            // A player hit, then the edge trigger twice: one count, one kill.
            e[1].transform.position = main.player.transform.position - new Vector3(0f, 0f, 0.9f);
            Engine.Frame();
            e[1].transform.position = edge;
            Engine.Frame();
            // A second entry into the edge trigger; the counts below show it is not counted again.
            e[1].transform.position = edge + new Vector3(0f, 0f, 1f);
            Engine.RunFrames(2);
            Assert.Equal((1, 1), (main.enemy_total_number, main.fire_enemy_number));
            // After being counted, the enemy's SphereCollider is turned off.
            Assert.False(e[1].GetComponent<SphereCollider>().enabled);

            // Unhit, onto the plane: the last one out wins the round.
            e[2].transform.position = new Vector3(0f, 0f, -4.6f);
            Engine.RunFrames(2);
            Assert.Equal((0, 1), (main.enemy_total_number, main.fire_enemy_number));
            Assert.True(GameMainUI.gcom_successui.isShowing);
        }

        [Fact]
        public void FallingOnThePlaneFailsAddsKillsToTrophiesAndRevivesOrGoesHome()
        {
            World.Fresh();
            GameMainUI main = Open(100, 1);
            Battle();
            // Kills are set directly so the failure has a known number to add to the trophies.
            main.fire_enemy_number = 2;
            GameObject fallen = main.player;
            Host.Program.Command("swipe 500 900 300 900 2.5");
            Assert.True(GameMainUI.gcom_failedui.isShowing);
            Assert.False(GameMainUI.gcom_battleui.isShowing || CameraManage.GetInstance().isFollowPlayer || InputManager.GetInstance().isBattle);
            // Failing adds the 2 kills to the trophies (0 + 2) and leaves gold at 100.
            Assert.Equal((2, "2", "100"), (MoneyDataChange.OnGetTotalReward(), Text("FailedUI/txt_jiangbei"), Text("FailedUI/txt_gold")));

            Click("FailedUI/btn_ads");
            // The revive destroys the fallen top and builds a new player at the origin, back in
            // battle mode.
            Assert.False(fallen);
            Assert.Equal(Vector3.zero, main.player.transform.position);
            Assert.True(GameMainUI.gcom_battleui.isShowing && InputManager.GetInstance().isBattle && CameraManage.GetInstance().isFollowPlayer);
            Assert.False(GameMainUI.gcom_failedui.isShowing);

            // A second fall adds the kills again; with the ads off the revive does nothing.
            Host.Program.Command("swipe 500 900 300 900 2.5");
            // Kills are still 2 after the revive, so the second fall makes trophies 2 + 2 = 4.
            Assert.Equal(4, MoneyDataChange.OnGetTotalReward());
            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            Click("FailedUI/btn_ads");
            Assert.True(GameMainUI.gcom_failedui.isShowing);
            Click("FailedUI/btn_exit");
            // A hit during the camera's move home kills only that enemy's tweens: the camera still arrives.
            main.enemy_list.First(e => e.activeSelf).transform.position = new Vector3(0.9f, 0f, 0f);
            Engine.Frame();
            Assert.True(World.Active("pengzhuang_huohua(Clone)"));
            Engine.RunSeconds(1f);
            Assert.False(GameMainUI.gcom_failedui.isShowing);
            Assert.True(GameMainUI.gcom_main_ui.visible && main.btn_game.visible);
            // Failing pays no gold and keeps level 1; only the trophies changed.
            Assert.Equal(("100", "4", "1"), (Text("MainUI/txt_gold"), Text("MainUI/txt_reward"), Text("MainUI/txt_level")));
            Assert.Equal("(0.00, 6.00, -8.00)", CameraAt());
        }

        [Fact]
        public void SuccessPaysSingleGoldPerKillAtLeastOnceAndTripleAfterTheAd()
        {
            World.Fresh();
            GameMainUI main = Open(100, 1);
            // Zero kills still pay 500 because of Math.Max(kills, 1): 100 + 500 = 600. Three kills
            // through the ad pay triple: 3 × 500 × 3 = 4500, so 600 + 4500 = 5100, and trophies go
            // 0 + 3 = 3.
            foreach ((int kills, string button, int gold, int trophies) in new[] { (0, "btn_jixu", 600, 0), (3, "btn_ads", 5100, 3) })
            {
                main.fire_enemy_number = kills;
                // Open nulled the static and no battle was fought, so a SuccessUI is created if
                // none exists.
                GameMainUI.gcom_successui ??= new SuccessUI();
                GameMainUI.gcom_successui.Show();
                Assert.Equal("+" + 500 * Math.Max(kills, 1), Text("SuccessUI/txt_jinbi"));
                Click("SuccessUI/" + button);
                Assert.Equal((gold, trophies), (MoneyDataChange.OnGetTotalGold(), MoneyDataChange.OnGetTotalReward()));
                Assert.False(GameMainUI.gcom_successui.isShowing);
            }
            // Each closed success window raises the level, so two rounds take it from 1 to 3.
            Assert.Equal(3, PlayerPrefs.GetInt(DataInfos.Player_level));

            // With ads off, the ad button leaves the window open and pays nothing.
            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            GameMainUI.gcom_successui.Show();
            Click("SuccessUI/btn_ads");
            Assert.True(GameMainUI.gcom_successui.isShowing);
            Assert.Equal(5100, MoneyDataChange.OnGetTotalGold());
        }

        [Fact]
        public void SelectUIBuysATopAndTheMenuBuildsTheChosenOne()
        {
            World.Fresh();
            GameMainUI main = Open(700, 1);
            Click("MainUI/btn_select");
            // The list has 15 tops; the item at index 1 costs 200.
            Assert.Equal(15, GRoot.FindPath("SelectUI/vir_list").asList.numItems);
            Assert.Equal("200", Text("SelectUI/vir_list/1/txt_gold"));
            Click("SelectUI/vir_list/1");
            Click("SelectUI/buyui/btn_buy");
            // 700 − 200 leaves 500; the key is DataInfos.TuoLuoData with 2 appended, so list index
            // 1 maps to top number 2.
            Assert.Equal((500, 1, "500"), (MoneyDataChange.OnGetTotalGold(), PlayerPrefs.GetInt(DataInfos.TuoLuoData + 2), Text("SelectUI/txt_gold")));
            Click("SelectUI/vir_list/1");
            // A second click on an owned top selects it and shows its "use" mark.
            Assert.True(GRoot.FindPath("SelectUI/vir_list/1/use") != null);
            Click("SelectUI/btn_back");
            Assert.Equal(("tuoluo2(Clone)", "500"), (main.player.name, Text("MainUI/txt_gold")));
            Assert.Equal("ui://TuoLuo/Storm", GRoot.FindPath("MainUI/tu_icon").asLoader.url);
        }

        [Fact]
        public void SelectUITopsNeedGoldOrAnAdTrialThatEndsOnTheNextClick()
        {
            World.Fresh();
            Open(700, 1);
            Click("MainUI/btn_select");
            // Item 13 shows its price as 10000, while item 14 shows 12K.
            Assert.Equal(("10000", "12K"), (Text("SelectUI/vir_list/13/txt_gold"), Text("SelectUI/vir_list/14/txt_gold")));
            Click("SelectUI/vir_list/4");
            Click("SelectUI/buyui/btn_buy");
            Assert.Equal("金币不足", Text("TipBoxUI/title"));
            // The tip box reports the shortage, and no gold is spent and nothing is marked owned
            // for top 5 (list index 4).
            Assert.Equal((700, 0), (MoneyDataChange.OnGetTotalGold(), PlayerPrefs.GetInt(DataInfos.TuoLuoData + 5)));

            Click("SelectUI/buyui/btn_ads");
            // The ad trial marks top 5 with state 2, selects it and closes the buy window.
            Assert.Equal((2, 5), (PlayerPrefs.GetInt(DataInfos.TuoLuoData + 5), PlayerPrefs.GetInt(DataInfos.TuoLuoSelect)));
            Assert.Null(GRoot.FindPath("SelectUI/buyui"));
            Engine.RunSeconds(1.5f);
            Click("SelectUI/vir_list/4");
            Assert.Equal("试用已失效", Text("TipBoxUI/title"));
            // The next click after the wait ends the trial: the state returns to 0, the selection
            // returns to top 1, and the item shows its "com" child again.
            Assert.Equal((0, 1), (PlayerPrefs.GetInt(DataInfos.TuoLuoData + 5), PlayerPrefs.GetInt(DataInfos.TuoLuoSelect)));
            Assert.NotNull(GRoot.FindPath("SelectUI/vir_list/4/com"));
        }

        [Fact]
        public void SelectUIArenasAreBoughtThenSelectedAndBuilt()
        {
            World.Fresh();
            GameMainUI main = Open(700, 1);
            Click("MainUI/btn_select");
            Click("SelectUI/btn_scene");
            Click("SelectUI/vir_scene/1");
            // The first click on arena index 1 buys it for 500, leaving 200; that alone leaves
            // SceneSelect at 1.
            Assert.Equal((200, 1, 1), (MoneyDataChange.OnGetTotalGold(), PlayerPrefs.GetInt(DataInfos.SceneSelect + 2), PlayerPrefs.GetInt(DataInfos.SceneSelect)));
            Assert.Null(GRoot.FindPath("SelectUI/vir_scene/1/notbuy"));
            Click("SelectUI/vir_scene/2");
            Assert.Equal("金币不足", Text("TipBoxUI/title"));
            Assert.Equal((200, 0), (MoneyDataChange.OnGetTotalGold(), PlayerPrefs.GetInt(DataInfos.SceneSelect + 3)));
            Click("SelectUI/vir_scene/1");
            // Clicking an owned arena selects it, and after a frame the menu rebuilds play_scene
            // as Scene2.
            Assert.Equal(2, PlayerPrefs.GetInt(DataInfos.SceneSelect));
            Engine.Frame();
            Assert.Equal("Scene2(Clone)", main.play_scene.name);
        }

        [Fact]
        public void SetUITogglesPauseTheSoundAndStopVibrationOnHits()
        {
            World.Fresh();
            GameMainUI main = Open(0, 1);
            Click("MainUI/btn_set");
            // The Btn_AR object stays hidden while SetUI is open and returns when it closes.
            Assert.False(main.Btn_AR.activeSelf);
            Click("SetUI/btn_shengying");
            Assert.True(AudioListener.pause);
            Click("SetUI/btn_shengying");
            Click("SetUI/btn_zhengdong");
            // The log shows each toggle in click order: sound off, sound on, then vibration off.
            Assert.Equal(new[] { "关闭声音：", "开启声音：", "震动关闭" }, Engine.Log.Where(l => l.Contains("声音") || l.Contains("震动")));
            Assert.False(AudioListener.pause);
            Click("SetUI/btn_back");
            Assert.Null(GRoot.FindPath("SetUI"));
            Assert.True(main.Btn_AR.activeSelf);

            Battle();
            main.enemy_list[0].transform.position = main.player.transform.position + Vector3.right * 0.9f;
            Engine.Frame();
            Assert.True(World.Active("pengzhuang_huohua(Clone)"));
            // The hit still shows its spark, but with vibration off nothing is logged to the
            // vibration output.
            Assert.DoesNotContain("[Vibration] vibrate", Engine.Log);
        }

        [Fact]
        public void TipBoxAppearsCentredAndGoesWhenItsTransitionEnds()
        {
            World.Fresh();
            Open(0, 1).OnSendTips("hi");
            GObject tip = GRoot.FindPath("TipBoxUI");
            // The tip appears at (140, 880) with z −1000 and shows the text it was sent.
            Assert.Equal(("hi", new Vector3(140f, 880f, -1000f)), (tip.asCom.GetChild("title").text, tip.position));
            Engine.RunSeconds(1.4f);
            // It is still present at 1.4 s and gone by 1.6 s, once its transition has ended.
            Assert.NotNull(GRoot.FindPath("TipBoxUI"));
            Engine.RunSeconds(0.2f);
            Assert.Null(GRoot.FindPath("TipBoxUI"));
        }
    }
}
