// Scenes of the ads and analytics part: the ad test screen (Example) and the Umeng entry screen,
// with the Umeng demo scenes Entry's buttons open (their scripts are not part of src/: empty here).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static readonly bool adTestScene = Add("AdTest", AdTest);
        static readonly bool umengEntryScene = Add("UmengEntry", UmengEntry);
        static readonly bool umengDemoScenes = Add("AnalyticsEntry", AdEmpty) && Add("PushDemo", AdEmpty) && Add("SocialDemo", AdEmpty);

        // The ad test screen: Example's state labels and banner toggle, a version label, the in-game
        // log viewer (Reporter drawn by ReporterGUI) and the vibration helper.
        static void AdTest()
        {
            GameObject canvas = new GameObject("Canvas");
            Example example = canvas.AddComponent<Example>();
            example.ServerState = Part<Text>(canvas, "ServerState");
            example.RewardedVideoState = Part<Text>(canvas, "RewardedVideoState");
            example.InterstitialState = Part<Text>(canvas, "InterstitialState");
            example.FullscreenVideoState = Part<Text>(canvas, "FullscreenVideoState");
            example.ServerStatus = Part<Text>(canvas, "ServerStatus");
            example.ServerResponse = Part<Text>(canvas, "ServerResponse");
            example.miaosuTx = Part<Text>(canvas, "miaosuTx");
            example.BannerPositionToggle = Child(canvas, "BannerPositionToggle").AddComponent<Toggle>();
            Child(canvas, "Version").AddComponent<Fancy.VersionTextLoader>();
            GameObject reporter = new GameObject("Reporter");
            reporter.AddComponent<Reporter>();
            reporter.AddComponent<ReporterGUI>();
            new GameObject("VibrationManger").AddComponent<VibrationManger>();
        }

        // Umeng's entry screen: the lifecycle callback object (kept across loads) and Entry's buttons.
        static void UmengEntry()
        {
            new GameObject("UmengManager").AddComponent<Umeng.UmengAndroidLifeCycleCallBack>();
            new GameObject("Entry").AddComponent<Entry>();
        }

        static void AdEmpty()
        {
        }
    }
}
