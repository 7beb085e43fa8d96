// The scenes the host builds: what each scene file would hold (objects, components, inspector
// references, registered prefabs and assets). Builders run during a scene load; the objects wake
// (Awake, OnEnable) together once the builder is done, as a loaded scene's objects do.
// More scenes join from other files of this partial class the same way as Loading below:
//     static readonly bool menu = Add("Menu", Menu);
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // No initializer: the parts' Add fields run in an unspecified order and create it on first use.
        static Dictionary<string, Action> builders;

        static readonly bool loading = Add("Loading", Loading);

        /// <summary>Scene name -> builder, every part of this class included.</summary>
        public static Dictionary<string, Action> Builders
        {
            get { return builders; }
        }

        // The components made by the builder that runs (HubFill walks the hub's).
        static List<Component> made;

        static bool Add(string name, Action build)
        {
            builders ??= new Dictionary<string, Action>();
            builders[name] = build;
            return true;
        }

        /// <summary>Hands every builder to the engine's scene loading.</summary>
        public static void Install()
        {
            foreach (KeyValuePair<string, Action> kv in Builders)
            {
                Engine.SceneBuilders[kv.Key] = () =>
                {
                    made = new List<Component>();
                    kv.Value();
                };
            }
        }

        // The first scene: LoadingScene keeps itself and its loading screen across the load of MAINUI;
        // LoginSdkMgr finds it by name ("LoadingScene") and hides the screen once the player is in.
        // MessengerHelper and Umeng's lifecycle callback keep themselves across every scene.
        static void Loading()
        {
            GameObject root = new GameObject("LoadingScene");
            LoadingScene loadingScene = root.AddComponent<LoadingScene>();
            GameObject screen = new GameObject("LoadingScreen");
            screen.transform.SetParent(root.transform);
            loadingScene.hide = screen;
            new GameObject("MessengerHelper").AddComponent<PigeonCoopToolkit.ConsoleSystem.MessengerHelper>();
            new GameObject("UmengManager").AddComponent<Umeng.UmengAndroidLifeCycleCallBack>();
        }

        // ---- helpers of every builder ----

        // A new object under parent (a GameObject or a Transform; a root when parent is null).
        static GameObject Child(UnityEngine.Object parent, string name, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent as Transform ?? ((GameObject)parent).transform);
            }
            go.SetActive(active);
            return go;
        }

        static T On<T>(GameObject go) where T : Component
        {
            T c = go.AddComponent<T>();
            made.Add(c);
            return c;
        }

        static T Part<T>(UnityEngine.Object parent, string name, bool active = true) where T : Component
        {
            return On<T>(Child(parent, name, active));
        }

        // A uGUI button (with its Image) under parent whose click (hides parent when it closes it, then) does click.
        static Button AddButton(UnityEngine.Object parent, string name, UnityAction click, bool closes = false)
        {
            Button button = Part<Button>(parent, name);
            button.gameObject.AddComponent<Image>();
            if (closes)
            {
                button.onClick.AddListener(() => (parent as GameObject ?? ((Component)parent).gameObject).SetActive(false));
            }
            if (click != null)
            {
                button.onClick.AddListener(click);
            }
            return button;
        }

        // A private [SerializeField] reference (declared here or in a base class), as the inspector sets it.
        static void SetField(object target, string field, object value)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            Type type = target.GetType();
            while (type.GetField(field, all) == null)
            {
                type = type.BaseType;
            }
            type.GetField(field, all).SetValue(target, value);
        }
    }
}
