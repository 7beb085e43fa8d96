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
        static T New<T>(string name = "o") where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        static bool Logged(string part)
        {
            return Engine.Log.Exists(l => l.Contains(part));
        }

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
            Assert.Equal("{\"adsEnabled\":true}", ex.ServerResponse.text);
            Assert.True(Logged("[FancyMob] splash ad"));

            ex.BannerPositionToggle.isOn = true;
            ex.UI_ShowBanner();
            ex.UI_HideBanner();
            ex.UI_ShowRewardedVideo();
            ex.UI_ShowIntersitial();
            ex.UI_ShowFullscreenVideo();
            ex.UI_SendTestEvent();
            Engine.RunFrames(3);
            Assert.Equal("服务器: 开", ex.ServerState.text);
            Assert.All(new[] { ex.RewardedVideoState, ex.InterstitialState, ex.FullscreenVideoState }, t => Assert.Equal(("已加载", ex.ReadyColor), (t.text, t.color)));
            Assert.All(new[] { "position flag True", "banner hidden", "领取奖励结果: True", "interstitial", "full-screen", "event test_event" }, s => Assert.True(Logged(s), s));

            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            Engine.RunSeconds(1.1f);
            Assert.Equal(("服务器: 关", ex.NotReadyColor), (ex.ServerState.text, ex.ServerState.color));
            Assert.Equal(("未加载", ex.NotReadyColor), (ex.FullscreenVideoState.text, ex.FullscreenVideoState.color));
        }

        [Fact]
        public void AdTestWithTheServiceOffReportsItAndShowsNothing()
        {
            World.Fresh();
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
            Assert.DoesNotContain(Engine.Log, l => l.StartsWith("[FancyMob]") && !l.Contains("init"));
            Assert.True(Logged("统计不可用"));
        }

        [Fact]
        public void PlayADBroadcastsItsTagOnceTheVideoIsWatched()
        {
            World.Fresh();
            New<MagicDataMgr>();
            MyAdMgr ads = New<MyAdMgr>();
            int one = 0, three = 0;
            Messenger.AddListener(DataEvets.ads_rewardVideo_1, () => one++);
            Messenger.AddListener(DataEvets.ads_rewardVideo_3, () => three++);
            ads.PlayAD("3");
            Assert.Equal(0, three);
            Engine.RunFrames(3);
            Assert.Equal((0, 1), (one, three));
        }

        [Fact]
        public void NoAdMeansNoBroadcastAndADisabledMessengerHelperDropsTheListeners()
        {
            World.Fresh();
            New<MagicDataMgr>();
            MyAdMgr ads = New<MyAdMgr>();
            int one = 0;
            Messenger.AddListener(DataEvets.ads_rewardVideo_1, () => one++);
            Environment.SetEnvironmentVariable("ADS_OFF", "1");
            ads.PlayAD("1");
            Engine.RunFrames(3);
            Assert.Equal(0, one);

            Environment.SetEnvironmentVariable("ADS_OFF", null);
            New<MessengerHelper>().enabled = false;
            ads.PlayAD("1");
            Engine.RunFrames(3);
            Assert.Equal(0, one);
            Assert.True(Logged("[激励]广告完成，领取奖励结果: True"));
        }

        [Fact]
        public void UmengStartsOnceRecordsEventsAndLifecycleAndEntryOpensItsScenes()
        {
            foreach ((string label, string scene) in new[] { ("AnalyticsEntry", "AnalyticsEntry"), ("Social", "SocialDemo"), ("Push", "PushDemo") })
            {
                World.Fresh("UmengEntry");
                GUI.Tap(label);
                Engine.RunFrames(2);
                Assert.Equal(scene, Scene());
            }
            UmengControl.Event("win");
            UmengControl.Event("level", "3");
            Engine.Pause(true);
            Engine.Pause(false);
            Engine.Quit();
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
    
        static ParabolaRay Ray(float x, float a)
        {
            ParabolaRay ray = New<ParabolaRay>();
            ray.transform.position = new Vector3(x, 1, 0);
            (ray.a, ray.space, ray.density) = (a, 1, 5);
            ray.line = ray.gameObject.AddComponent<LineRenderer>();
            ray.sphere = new GameObject("Sphere");
            return ray;
        }

        static Vector3 Point(ParabolaRay ray, int i)
        {
            var points = (List<GameObject>)typeof(ParabolaRay).GetField("points", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ray);
            return points[i].transform.position;
        }

        [Fact]
        public void ParabolaRayAndGrenadeLinesFollowTheirCurvesAndMeshDataBuildsTheStrip()
        {
            World.Fresh();
            BoxCollider ground = New<BoxCollider>("Ground");
            (ground.size, ground.transform.position) = (new Vector3(30, 1, 30), new Vector3(0, -0.5f, 0));
            ParabolaRay hit = Ray(0, -0.3f), miss = Ray(5, -0.01f);
            Engine.Frame();
            Near(new Vector3(0, -0.2f, 2), Point(hit, 2));
            Near(new Vector3(0, 0, 1.7778f), hit.line.GetPosition(5));
            Near(new Vector3(0, 1 - 0.3f * 1.0667f * 1.0667f, 1.0667f), hit.line.GetPosition(3));
            Near(hit.line.GetPosition(5), hit.sphere.transform.position);
            Near(new Vector3(5, 0.84f, 4), Point(miss, 4));
            Near(Vector3.zero, miss.line.GetPosition(5));

            GameObject player = new GameObject("Player");
            player.transform.localEulerAngles = new Vector3(-30, 90, 0);
            AntitankGrende grenade = New<LineRenderer>().gameObject.AddComponent<AntitankGrende>();
            (grenade.player, grenade.antitank, grenade.count) = (player.transform, new GameObject("Launcher").transform, 4);
            grenade.antitank.position = new Vector3(1, 2, 3);
            grenade.CallRendererLine(10);
            LineRenderer line = grenade.GetComponent<LineRenderer>();
            Assert.Equal(5, line.positionCount);
            Near(new Vector3(5.330f, 3.274f, 3), line.GetPosition(2));
            Near(new Vector3(9.660f, 2.095f, 3), line.GetPosition(4));

            Mesh mesh = new MeshData(new List<Vector3> { Vector3.zero, Vector3.right, Vector3.right * 2 }, 0.5f).CreateMesh();
            Near(new Vector3(1, 0.5f, 0), mesh.vertices[1]);
            Near(new Vector3(1, -0.5f, 0), mesh.vertices[4]);
            Assert.Equal(new Vector2(1 / 3f, 1), mesh.uv[4]);
            Assert.Equal(new[] { 0, 4, 3, 4, 0, 1, 1, 5, 4, 5, 1, 2 }, mesh.triangles);
        }

        static Transform At(float x, float y, float z)
        {
            Transform t = new GameObject("p").transform;
            t.localPosition = new Vector3(x, y, z);
            return t;
        }

        static void Turned(Quaternion want, Transform t)
        {
            Assert.True(Quaternion.Angle(want, t.rotation) < 0.1f, "want " + want.eulerAngles + ", got " + t.eulerAngles);
        }

        [Fact]
        public void MotionBehavioursMoveTheirTransformsAsWritten()
        {
            World.Fresh();
            NavigationFixedPath nav = New<NavigationFixedPath>();
            nav.pathPoints = new[] { At(0, 0, 0), At(0, 0, 2), At(2, 0, 2) }.Select(t => t.gameObject).ToArray();
            Rotate rotate = New<Rotate>();
            RotateVector3 spin = New<RotateVector3>();
            RotateVector3Other other = New<RotateVector3Other>();
            foreach (Transform t in new[] { spin.transform, other.transform })
            {
                t.rotation = Quaternion.Euler(90, 0, 0);
            }
            spin.vec = other.vec = new Vector3(0, 2, 0);
            RotateTuoluo tuoluo = New<RotateTuoluo>();
            tuoluo.target = tuoluo.transform;
            RotateGun gun = New<RotateGun>();
            (gun.target, gun.animto) = (gun.transform, gun.gameObject.AddComponent<Animator>());
            SpeedMove move = New<SpeedMove>();
            move.transform.rotation = Quaternion.Euler(0, 90, 0);
            Run run = New<Run>();
            run.StartShoot(At(0, 0, 10));
            RotationTest turn = New<RotationTest>();
            FunYanLiMove step = New<FunYanLiMove>();
            step.moveRay = At(0, 0, 0);
            step.moveRay.localEulerAngles = new Vector3(0, 315, 0);

            Engine.RunFrames(30);
            Near(new Vector3(0, 0, 1), nav.transform.forward);
            Assert.InRange(nav.transform.position.z, 1.5f, 1.95f);
            Near(new Vector3(0, 50, 0), rotate.transform.eulerAngles);
            Turned(Quaternion.Euler(90, 0, 0) * Quaternion.Euler(0, 60, 0), spin.transform);
            Turned(spin.transform.rotation, other.transform);
            Assert.Equal(120, tuoluo.transform.localEulerAngles.y, 0.1f);
            Turned(Quaternion.identity, gun.transform);
            Near(new Vector3(0.5f, 0, 0), move.transform.position);
            Near(new Vector3(0, 0, 5), run.transform.localPosition);
            Near(Vector3.one * 1.6f, run.transform.localScale);
            Turned(Quaternion.identity, turn.transform);
            Near(Vector3.zero, step.transform.position);

            Input.PressKey(KeyCode.Y);
            Input.PressKey(KeyCode.C);
            Engine.RunFrames(150);
            Near(new Vector3(2, 0, 2), nav.transform.position, 0.0001f);
            Assert.Equal(120, gun.transform.eulerAngles.y, 0.1f);
            Near(Vector3.one * 2.02f, run.transform.localScale);
            Near(new Vector3(0, 0, -50 / 120f), step.transform.position);
            run.ResetPos();
            Assert.Equal((Vector3.zero, Vector3.one), (run.transform.localPosition, run.transform.localScale));
            run.AwakPos(Vector3.one);
            run.ResetPos();
            Near(Vector3.one, run.transform.localPosition);
            Engine.RunFrames(350);
            Turned(Quaternion.Euler(0, 0, 90), turn.transform);
            Assert.Equal(-125.5f, turn.Speed);
        }

        [Fact]
        public void RotateVector3TurnsOnWorldAxesInBattle()
        {
            World.Fresh("Battle");
            RotateVector3 spin = New<RotateVector3>();
            spin.transform.rotation = Quaternion.Euler(90, 0, 0);
            spin.vec = new Vector3(0, 2, 0);
            Engine.RunFrames(30);
            Turned(Quaternion.Euler(0, 60, 0) * Quaternion.Euler(90, 0, 0), spin.transform);
        }

        [Fact]
        public void AHitKnocksTheChaserBackAndACubeOnlyPushesThePlayerAway()
        {
            World.Fresh();
            GameObject player = new GameObject("Player") { tag = "Player" };
            player.AddComponent<BoxCollider>();
            player.transform.position = new Vector3(0, 0, 10);
            Testlook chaser = New<Testlook>();
            (chaser.moveSpeed, chaser.rotateSpeed) = (6, 5);
            chaser.gameObject.AddComponent<Rigidbody>();
            chaser.gameObject.AddComponent<SphereCollider>();
            Engine.RunFrames(30);
            Near(new Vector3(0, 0, 3), chaser.transform.position, 0.05f);
            Assert.True(Engine.RunUntil(() => chaser.isCllision, 2));
            Assert.True(Engine.RunUntil(() => !chaser.isCllision, 0.4f));
            Assert.InRange(chaser.transform.position.z, 6.9f, 7.15f);

            Rigidbody[] tops = new Rigidbody[2];
            for (int i = 0; i < 2; i++)
            {
                tops[i] = New<PlayerCollision>().gameObject.AddComponent<Rigidbody>();
                tops[i].gameObject.AddComponent<SphereCollider>();
                tops[i].transform.position = new Vector3(50, 0, i * 20);
                At(50.8f, 0.3f, i * 20).gameObject.AddComponent<BoxCollider>().name = i == 0 ? "Cube" : "Wall";
            }
            Engine.RunFrames(2);
            Near(new Vector3(-5, 0, 0), tops[0].velocity);
            Near(Vector3.zero, tops[1].velocity);
        }

        [Fact]
        public void MultiKeyDictionaryIndexerAddsAnInnerMapButContainsKeyDoesNot()
        {
            World.Fresh();
            var map = new MultiKeyDictionary<int, string, int>();
            Assert.False(map.ContainsKey(1, "a"));
            Assert.Empty(map);
            map[1]["a"] = 5;
            Assert.True(map.ContainsKey(1, "a"));
            Assert.False(map.ContainsKey(1, "b"));
            Assert.Empty(map[2]);
            Assert.Equal(2, map.Count);
        }

        [Fact]
        public void LoadingSceneOpensMAINUIAndHidesItsScreenOnRequest()
        {
            World.Fresh("Loading");
            Assert.Equal("MAINUI", Scene());
            LoadingScene loading = World.Find<LoadingScene>();
            loading.HideObj();
            Assert.False(loading.hide.activeSelf);
        }

        [Fact]
        public void MyTestGoesBackToMAINUIOnEscapeOnlyWhenOpenAndLoadsTheBattle()
        {
            World.Fresh();
            WUtil.playMovieBack = false;
            GRoot.inst.AddChild(new GComponent());
            GRoot.inst.AddChild(new GComponent());
            MyTest my = New<MyTest>();
            Input.PressKey(KeyCode.Escape);
            Engine.RunFrames(2);
            Assert.Equal((2, ""), (GRoot.inst.numChildren, Scene()));
            my.isOpen = true;
            Input.PressKey(KeyCode.Escape);
            Engine.RunFrames(2);
            Assert.Equal((0, "MAINUI", true), (GRoot.inst.numChildren, Scene(), WUtil.playMovieBack));

            WUtil.playMovieBack = false;
            Stage.inst.gameObject.SetActive(false);
            New<MyTest>().LoadBattleLevel("ARCamera");
            Engine.RunFrames(2);
            Assert.Equal(("ARCamera", true, true), (Scene(), WUtil.playMovieBack, Stage.inst.gameObject.activeSelf));
        }
    }
}
