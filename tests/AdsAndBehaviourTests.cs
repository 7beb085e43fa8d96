/*
 * Scenario tests in xUnit, each rebuilding the world with World.Fresh or Host.Program.Start. They
 * drive the world with host commands, GUI taps, keys, environment variables and engine frames or
 * seconds. Then they check widgets, transforms, the active scene and the lines in Engine.Log. The
 * ad tests switch the service off through ADS_OFF, either before the scene starts or while it
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using PigeonCoopToolkit.ConsoleSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AdsAndBehaviourTests
    {
        /// <summary>
        /// True when any log line contains part anywhere, so it checks neither order nor count; the
        /// Umeng test compares its lines in order instead.
        /// </summary>
        static bool Logged(string part)
        {
            return Engine.Log.Exists(l => l.Contains(part));
        }

        /// <summary>
        /// Passes only when the distance is strictly below the tolerance, 0.01 unless a test passes
        /// another; the message shows both vectors.
        /// </summary>
        static void Near(Vector3 want, Vector3 got, float tolerance = 0.01f)
        {
            Assert.True(Vector3.Distance(want, got) < tolerance, "want " + want + ", got " + got);
        }

        static string Scene()
        {
            return SceneManager.GetActiveScene().name;
        }

        [Fact]
        public void AdTestShowsTheStatesAndAdsAndRefreshesWhenTheServiceGoesOff()
        {
            World.Fresh("AdTest");
            Example ex = World.Find<Example>();
            // The scene loads with the service on: the server's answer is shown and a splash ad is
            // logged before any button is used.
            Assert.Equal("{\"adsEnabled\":true}", ex.ServerResponse.text);
            Assert.True(Logged("[FancyMob] splash ad"));

            // Set before UI_ShowBanner so the logged banner position flag reads True.
            ex.BannerPositionToggle.isOn = true;
            ex.UI_ShowBanner();
            ex.UI_HideBanner();
            ex.UI_ShowRewardedVideo();
            ex.UI_ShowIntersitial();
            ex.UI_ShowFullscreenVideo();
            ex.UI_SendTestEvent();
            Engine.RunFrames(3);
            Assert.Equal("服务器: 开", ex.ServerState.text);
            // Text and color are compared as one tuple, so each state label must show the loaded
            // text and ReadyColor together.
            Assert.All(new[] { ex.RewardedVideoState, ex.InterstitialState, ex.FullscreenVideoState }, t => Assert.Equal(("已加载", ex.ReadyColor), (t.text, t.color)));
            Assert.All(new[] { "position flag True", "banner hidden", "领取奖励结果: True", "interstitial", "full-screen", "event test_event" }, s => Assert.True(Logged(s), s));

            // The service goes off after the scene is up; within 1.1 seconds of engine time the
            // server and full-screen labels must show the off text in NotReadyColor.
            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            Engine.RunSeconds(1.1f);
            Assert.Equal(("服务器: 关", ex.NotReadyColor), (ex.ServerState.text, ex.ServerState.color));
            Assert.Equal(("未加载", ex.NotReadyColor), (ex.FullscreenVideoState.text, ex.FullscreenVideoState.color));
        }

        [Fact]
        public void AdTestWithTheServiceOffReportsItAndShowsNothing()
        {
            World.Fresh();
            // Here ADS_OFF is set before Host.Program.Start, so the scene starts with the service
            // already off.
            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            Host.Program.Start("AdTest");
            Example ex = World.Find<Example>();
            ex.testAdCan();
            ex.UI_ShowRewardedVideo();
            ex.UI_ShowBanner();
            ex.UI_ShowSplash();
            ex.UI_SendTestEvent();
            Engine.RunFrames(3);
            Assert.Equal((" False", "服务器: 关", "未加载"), (ex.miaosuTx.text, ex.ServerState.text, ex.RewardedVideoState.text));
            Assert.Equal("{\"adsEnabled\":false}", ex.ServerResponse.text);
            // Init lines are allowed; any other [FancyMob] line fails the test.
            Assert.DoesNotContain(Engine.Log, l => l.StartsWith("[FancyMob]") && !l.Contains("init"));
            Assert.True(Logged("统计不可用"));
        }

        [Fact]
        public void PlayADBroadcastsItsTagOnceTheVideoIsWatched()
        {
            World.Fresh("MAINUI");
            MyAdMgr ads = World.Find<MyAdMgr>();
            int one = 0, three = 0;
            Messenger.AddListener(DataEvets.ads_rewardVideo_1, () => one++);
            Messenger.AddListener(DataEvets.ads_rewardVideo_3, () => three++);
            // The tag "3" reaches only the ads_rewardVideo_3 listener, and not during the call
            // itself: the count is still 0 until frames run.
            ads.PlayAD("3");
            Assert.Equal(0, three);
            Engine.RunFrames(3);
            Assert.Equal((0, 1), (one, three));
        }

        [Fact]
        public void NoAdMeansNoBroadcastAndADisabledMessengerHelperDropsTheListeners()
        {
            World.Fresh("Loading");
            MyAdMgr ads = World.Find<MyAdMgr>();
            int one = 0;
            Messenger.AddListener(DataEvets.ads_rewardVideo_1, () => one++);
            // With the service off, nothing is broadcast within three frames.
            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            ads.PlayAD("1");
            Engine.RunFrames(3);
            Assert.Equal(0, one);

            Environment.SetEnvironmentVariable("ADS_OFF", null);
            // With the service back on the reward completes, as the last log check shows, yet the
            // count stays 0 once MessengerHelper is disabled.
            World.Find<MessengerHelper>().enabled = false;
            ads.PlayAD("1");
            Engine.RunFrames(3);
            Assert.Equal(0, one);
            Assert.True(Logged("[激励]广告完成，领取奖励结果: True"));
        }

        [Fact]
        public void UmengStartsOnceRecordsEventsAndLifecycleAndEntryOpensItsScenes()
        {
            // Each label is tapped on a fresh UmengEntry scene and its scene must be active after
            // two frames.
            foreach ((string label, string scene) in new[] { ("AnalyticsEntry", "AnalyticsEntry"), ("Social", "SocialDemo"), ("Push", "PushDemo") })
            {
                World.Fresh("UmengEntry");
                GUI.Tap(label);
                Engine.RunFrames(2);
                Assert.Equal(scene, Scene());
            }
            World.Fresh("Loading");
            UmengControl.Event("win");
            UmengControl.Event("level", "3");
            Engine.Pause(true);
            Engine.Pause(false);
            Engine.Quit();
            // Exact and ordered; Substring(8) strips the eight-character "[Umeng] " prefix, so a
            // second start line would fail.
            string[] want = { "start YOUR_UMENG_APP_KEY channel ftnn", "log on", "event win", "event level 3", "pause", "resume", "kill process" };
            Assert.Equal(want, Engine.Log.Where(l => l.StartsWith("[Umeng] ")).Select(l => l.Substring(8)));
        }

        [Fact]
        public void VibrationVersionTextAndReporterWorkOnTheAdTestScreen()
        {
            World.Fresh("AdTest");
            Assert.Equal("Ver: 1.0.0 build 10000", GameObject.Find("Version").GetComponent<Text>().text);
            VibrationManger.GetInstance().TriggerVibrate();
            Assert.True(Logged("[Vibration] vibrate"));
            Engine.Frame();
            Assert.Contains("[Vibration] vibrate", World.Find<Reporter>().lines);
        }

        /// <summary>
        /// Reads ParabolaRay's private "points" list by reflection, so renaming that field or
        /// changing its type breaks these tests at run time.
        /// </summary>
        static Vector3 Point(ParabolaRay ray, int i)
        {
            var points = (List<GameObject>)typeof(ParabolaRay).GetField("points", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ray);
            return points[i].transform.position;
        }

        [Fact]
        public void ParabolaRayAndGrenadeLinesFollowTheirCurvesAndMeshDataBuildsTheStrip()
        {
            World.Fresh("Behaviours");
            ParabolaRay ray = World.Find<ParabolaRay>();
            // The points fit y = 1 − 0.3z²: point 2 at z 2 gives 1 − 1.2 = −0.2; line position 3
            // sits three fifths of the way to the end at z 1.7778 (0.6 × 1.7778 = 1.0667).
            Near(new Vector3(0, -0.2f, 2), Point(ray, 2));
            Near(new Vector3(0, 0, 1.7778f), ray.line.GetPosition(5));
            Near(new Vector3(0, 1 - 0.3f * 1.0667f * 1.0667f, 1.0667f), ray.line.GetPosition(3));
            Near(ray.line.GetPosition(5), ray.sphere.transform.position);
            // With a = −0.01, point 4 gives 1 − 0.01 × 16 = 0.84.
            ray.a = -0.01f;
            Engine.Frame();
            Near(new Vector3(0, 0.84f, 4), Point(ray, 4));
            // The flatter curve passes over the post, frame after frame: the line keeps its last end.
            Engine.Frame();
            Near(new Vector3(0, 0, 1.7778f), ray.sphere.transform.position);

            Host.Program.Command("tap AntitankGrende.CallRendererLine 10");
            LineRenderer line = World.Find<AntitankGrende>().GetComponent<LineRenderer>();
            Assert.Equal(5, line.positionCount);
            Near(new Vector3(5.330f, 3.274f, 3), line.GetPosition(2));
            Near(new Vector3(9.660f, 2.095f, 3), line.GetPosition(4));

            // Vertices 0–2 are the three points raised by 0.5 and 3–5 lowered by 0.5; each segment
            // i makes two triangles from vertices i, i+1, i+3 and i+4.
            Mesh mesh = new MeshData(new List<Vector3> { Vector3.zero, Vector3.right, Vector3.right * 2 }, 0.5f).CreateMesh();
            Near(new Vector3(1, 0.5f, 0), mesh.vertices[1]);
            Near(new Vector3(1, -0.5f, 0), mesh.vertices[4]);
            Assert.Equal(new Vector2(1 / 3f, 1), mesh.uv[4]);
            Assert.Equal(new[] { 0, 4, 3, 4, 0, 1, 1, 5, 4, 5, 1, 2 }, mesh.triangles);
        }

        /// <summary>
        /// Compares the angle between rotations, under a tenth of a degree, so the same rotation
        /// written with other Euler angles passes.
        /// </summary>
        static void Turned(Quaternion want, Transform t)
        {
            Assert.True(Quaternion.Angle(want, t.rotation) < 0.1f, "want " + want.eulerAngles + ", got " + t.eulerAngles);
        }

        // After the host's first second (60 frames) in Behaviours.
        [Fact]
        public void MotionBehavioursMoveTheirTransformsAsWritten()
        {
            World.Fresh("Behaviours");
            Transform nav = World.Find<NavigationFixedPath>().transform;
            Run run = World.Find<Run>();
            RotationTest turn = World.Find<RotationTest>();
            Near(new Vector3(0, 0, 1), nav.forward);
            Assert.InRange(nav.position.z, 1.85f, 1.95f);
            Near(new Vector3(0, 100, 0), World.Find<Rotate>().transform.eulerAngles);
            Turned(Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, 120, 0), World.Find<RotateVector3Other>().transform);
            Assert.Equal(240, World.Find<RotateTuoluo>().transform.localEulerAngles.y, 0.1f);
            Near(new Vector3(1, 0, 0), World.Find<SpeedMove>().transform.position);
            Turned(Quaternion.identity, turn.transform);
            Near(Vector3.zero, run.transform.localPosition);

            // The press acts at once: position and scale are checked with no frame run.
            Host.Program.Command("press ShootButton");
            Near(new Vector3(0, 0, 5), run.transform.localPosition);
            Near(Vector3.one * 1.6f, run.transform.localScale);
            Host.Program.Command("key Y");
            Engine.RunFrames(120);
            Near(new Vector3(2, 0, 2), nav.position, 0.0001f);
            Near(Vector3.one * 2.02f, run.transform.localScale);
            // ResetPos returns to zero and unit scale until AwakPos stores another position, which
            // it then returns to.
            run.ResetPos();
            Assert.Equal((Vector3.zero, Vector3.one), (run.transform.localPosition, run.transform.localScale));
            run.AwakPos(Vector3.one);
            run.ResetPos();
            Near(Vector3.one, run.transform.localPosition);
            // After 350 more frames RotationTest faces 90 degrees about z, and Speed is compared
            // exactly.
            Engine.RunFrames(350);
            Turned(Quaternion.Euler(0, 0, 90), turn.transform);
            Assert.Equal(-125.5f, turn.Speed);
        }

        // RotateVector3 on the Gyro floor's wheel (world axes in Battle only), RotateGun on the my-toys
        // launchers, FunYanLiMove in the aim game.
        [Fact]
        public void SetPiecesOfTheGyroAndHubScenesTurnAndStepAsWritten()
        {
            World.Fresh("Battle");
            // The two scenes expect the same two turns multiplied in opposite orders; in Battle
            // the x turn is applied first.
            Turned(Quaternion.Euler(0, 120, 0) * Quaternion.Euler(90, 0, 0), World.Find<RotateVector3>().transform);
            World.Fresh("Training");
            Turned(Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, 120, 0), World.Find<RotateVector3>().transform);

            World.Fresh("MAINUI");
            World.Hub.ShowHideMyToyMgr(true);
            Host.Program.Command("tap MyToyMgr.ShowPaperState 2");
            Transform gun = World.Find<RotateGun>().transform;
            // After ShowPaperState 2 the launcher faces 120 degrees about y; playing Fire from its
            // start plus one frame brings it to identity.
            Assert.Equal(120, gun.eulerAngles.y, 0.1f);
            gun.GetComponent<Animator>().Play("Fire", 0, 0);
            Engine.Frame();
            Turned(Quaternion.identity, gun);

            World.Hub.ShowHideSpeedPanel(true);
            World.Hub.funKaoYanLiPanel.ShowKaoYanLiPanel(true);
            FunYanLiMove step = World.Find<FunYanLiMove>();
            Engine.Frame();
            Near(Vector3.zero, step.transform.localPosition);
            Input.PressKey(KeyCode.C);
            Engine.Frame();
            // One frame with C held moves it (−1 − angle/90) × 50/60 along z, angle being
            // moveRay's signed y angle: −0.833 at 0 degrees, 0 at −90.
            Near(new Vector3(0, 0, (-1 - Mathf.DeltaAngle(0, step.moveRay.localEulerAngles.y) / 90) * 50 / 60f), step.transform.localPosition);
        }

        [Fact]
        public void AHitKnocksTheChaserBackAndACubePushesTheTopAway()
        {
            World.Fresh("Behaviours");
            Testlook chaser = World.Find<Testlook>();
            // The chaser starts at x −50; it must be hit within the first limit and recover within
            // the second, ending between 6.9 and 7.15 on z.
            Near(new Vector3(-50, 0, 6), chaser.transform.position, 0.05f);
            Assert.True(Engine.RunUntil(() => chaser.isCllision, 2));
            Assert.True(Engine.RunUntil(() => !chaser.isCllision, 0.4f));
            Assert.InRange(chaser.transform.position.z, 6.9f, 7.15f);
            Near(new Vector3(-5, 0, 0), World.Find<PlayerCollision>().GetComponent<Rigidbody>().velocity);
        }

        [Fact]
        public void MultiKeyDictionaryIndexerAddsAnInnerMapButContainsKeyDoesNot()
        {
            World.Fresh();
            var map = new MultiKeyDictionary<int, string, int>();
            // ContainsKey only looks, but the indexer creates an inner map for any key, so reading
            // map[2] leaves a second, empty entry.
            Assert.False(map.ContainsKey(1, "a"));
            Assert.Empty(map);
            map[1]["a"] = 5;
            Assert.True(map.ContainsKey(1, "a"));
            Assert.False(map.ContainsKey(1, "b"));
            Assert.Empty(map[2]);
            Assert.Equal(2, map.Count);
        }

        [Fact]
        public void MyTestTakesTheHubIntoTheTopBattleAndBackAndEscapesTheMovieWithNoSplash()
        {
            World.Fresh("MAINUI");
            // Cleared and hidden first, so the later check shows the battle button set both.
            WUtil.playMovieBack = false;
            Stage.inst.gameObject.SetActive(false);
            Host.Program.Command("key Escape");
            Assert.False(WUtil.playMovieBack);
            Host.Program.Command("press BattleButton");
            Assert.Equal(("TuoLuo", true, true), (Scene(), WUtil.playMovieBack, Stage.inst.gameObject.activeSelf));
            Assert.NotEqual(0, GRoot.inst.numChildren);
            // Escape from the battle returns to MAINUI and empties GRoot.
            Host.Program.Command("key Escape");
            Assert.Equal(("MAINUI", 0), (Scene(), GRoot.inst.numChildren));

            World.Hub.ShowHideSpeedPanel(true);
            Host.Program.Command("tap SPeedGunPanel.PlayMovie");
            Host.Program.Command("tap SPeedGunPanel.PlayMovie");
            Assert.Equal("MovieScene", Scene());
            // Counts init and splash lines over the whole log on each call.
            Func<(int, int)> ads = () => (Engine.Log.Count(l => l.Contains("[FancyMob] init")), Engine.Log.Count(l => l.Contains("splash ad")));
            (int inits, int splashes) = ads();
            Host.Program.Command("key Escape");
            // Escaping the movie adds exactly one init and no splash.
            Assert.Equal(("MAINUI", inits + 1, splashes), (Scene(), ads().Item1, ads().Item2));
        }
    }
}
