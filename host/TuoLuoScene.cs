// The top battle's scene (`TuoLuo`): GameMainUI with its PlayerData asset, the arena points
// (TestSize), input, the camera, vibration, the ad manager with the hub's MagicDataMgr it reads, the
// top and arena prefabs as blank placeholders, and the plane around the arena. The FairyGUI windows
// come from the package (src/Resources/UI/TuoLuo.xml); `click MainUI/btn_game` presses a button.
// The stand-in has no gravity, so a top "falls" where it leaves the arena: the plane is a frame of
// boxes tagged plane below and around it, and a frame of four triggers just inside it, all round the
// rim, is the arena's edge (one box a side: a top touching two boxes in one step counts twice).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static readonly bool tuoLuoScene = Add("TuoLuo", TuoLuo);

        static void TuoLuo()
        {
            PlayerData data = ScriptableObject.CreateInstance<PlayerData>();
            data.name = "PlayerData";
            data.difang_tuowei = Engine.NewAsset("difang_tuowei");
            data.pengzhuang_huohua = Engine.NewAsset("pengzhuang_huohua");
            data.wofang_tuowei = Engine.NewAsset("wofang_tuowei");
            data.shengli = Engine.NewAsset("shengli");
            Engine.RegisterResource("PlayerData", data);
            for (int i = 1; i <= 15; i++)
            {
                GameObject top = Engine.NewAsset("tuoluo" + i);
                new GameObject("HeadBar").transform.SetParent(top.transform);
                top.AddComponent<Rigidbody>().drag = 1f;
                top.AddComponent<SphereCollider>();
                Engine.RegisterResource("Tuoluo_prefab/tuoluo" + i, top);
            }
            for (int i = 1; i <= 5; i++)
            {
                Engine.RegisterResource("Scene_prefab/Scene" + i, Engine.NewAsset("Scene" + i));
            }

            // The hub's manager first: MyAdMgr reads it in Awake.
            new GameObject("MagicDataMgr").AddComponent<MagicDataMgr>();
            new GameObject("MyAdMgr").AddComponent<MyAdMgr>();
            new GameObject("VibrationManger").AddComponent<VibrationManger>();
            new GameObject("MyTest").AddComponent<MyTest>().isOpen = true;
            new GameObject("InputManager").AddComponent<InputManager>();
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 6f, -8f);
            camera.AddComponent<Camera>();
            camera.AddComponent<AudioListener>();
            camera.AddComponent<CameraManage>();

            // 16 wander and spawn points on a ring of radius 3 about the arena's centre.
            GameObject points = new GameObject("TestSize");
            points.AddComponent<TestSize>();
            for (int i = 0; i < 16; i++)
            {
                float angle = i * 0.3927f;
                GameObject point = new GameObject("Point" + i);
                point.transform.SetParent(points.transform);
                point.transform.position = new Vector3(3f * Mathf.Cos(angle), 0f, 3f * Mathf.Sin(angle));
            }
            TuoLuoBox("Plane", "plane", new Vector3(7f, -0.5f, 0f), new Vector3(6f, 1f, 20f));
            TuoLuoBox("Plane", "plane", new Vector3(-7f, -0.5f, 0f), new Vector3(6f, 1f, 20f));
            TuoLuoBox("Plane", "plane", new Vector3(0f, -0.5f, 7f), new Vector3(8f, 1f, 6f));
            TuoLuoBox("Plane", "plane", new Vector3(0f, -0.5f, -7f), new Vector3(8f, 1f, 6f));
            TuoLuoBox("ArenaEdge", "Untagged", new Vector3(3.8f, 0f, 0f), new Vector3(0.4f, 1f, 8f)).isTrigger = true;
            TuoLuoBox("ArenaEdge", "Untagged", new Vector3(-3.8f, 0f, 0f), new Vector3(0.4f, 1f, 8f)).isTrigger = true;
            TuoLuoBox("ArenaEdge", "Untagged", new Vector3(0f, 0f, 3.8f), new Vector3(8f, 1f, 0.4f)).isTrigger = true;
            TuoLuoBox("ArenaEdge", "Untagged", new Vector3(0f, 0f, -3.8f), new Vector3(8f, 1f, 0.4f)).isTrigger = true;

            GameObject main = new GameObject("GameMainUI");
            main.AddComponent<GameMainUI>().Btn_AR = new GameObject("Btn_AR");
        }

        static BoxCollider TuoLuoBox(string name, string tag, Vector3 at, Vector3 size)
        {
            GameObject go = new GameObject(name);
            go.tag = tag;
            go.transform.position = at;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            return box;
        }
    }
}
