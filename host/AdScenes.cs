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
            example.ServerState = AdLabel(canvas, "ServerState");
            example.RewardedVideoState = AdLabel(canvas, "RewardedVideoState");
            example.InterstitialState = AdLabel(canvas, "InterstitialState");
            example.FullscreenVideoState = AdLabel(canvas, "FullscreenVideoState");
            example.ServerStatus = AdLabel(canvas, "ServerStatus");
            example.ServerResponse = AdLabel(canvas, "ServerResponse");
            example.miaosuTx = AdLabel(canvas, "miaosuTx");
            example.BannerPositionToggle = AdChild(canvas, "BannerPositionToggle").AddComponent<Toggle>();
            AdChild(canvas, "Version").AddComponent<Fancy.VersionTextLoader>();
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

        static GameObject AdChild(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        static Text AdLabel(GameObject parent, string name)
        {
            return AdChild(parent, name).AddComponent<Text>();
        }
    }
}
