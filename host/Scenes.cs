// The scenes the host builds: what each scene file would hold (objects, components, inspector
// references, registered prefabs and assets). Builders run during a scene load; the objects wake
// (Awake, OnEnable) together once the builder is done, as a loaded scene's objects do.
// More scenes join from other files of this partial class the same way as Loading below:
//     static readonly bool menu = Add("Menu", Menu);
using System;
using System.Collections.Generic;
using UnityEngine;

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
                Engine.SceneBuilders[kv.Key] = kv.Value;
            }
        }

        // The first scene: LoadingScene keeps itself and its loading screen across the load of MAINUI;
        // LoginSdkMgr finds it by name ("LoadingScene") and hides the screen once the player is in.
        static void Loading()
        {
            GameObject root = new GameObject("LoadingScene");
            LoadingScene loadingScene = root.AddComponent<LoadingScene>();
            GameObject screen = new GameObject("LoadingScreen");
            screen.transform.SetParent(root.transform);
            loadingScene.hide = screen;
        }
    }
}
