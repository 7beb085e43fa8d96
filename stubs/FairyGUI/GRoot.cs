// Stand-in for FairyGUI's root, windows, stage and world-space panel (GRoot, Window, Stage, UIPanel,
// UIContentScaler). GRoot.ClickPath is the host's way to click an object, as a player's tap would.
using System;
using UnityEngine;

namespace UnityEngine
{
    // Named by FairyGUI's panel container (UIPanel.container.renderMode).
    public enum RenderMode
    {
        WorldSpace
    }
}

namespace FairyGUI
{
    public static class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight
        }
    }

    public class GRoot : GComponent
    {
        private static GRoot instance;

        static GRoot()
        {
            Engine.Updating += Tick;
            Engine.Resetting += Reset;
        }

        public static GRoot inst
        {
            get
            {
                if (instance == null)
                {
                    instance = new GRoot();
                    instance.name = "GRoot";
                    instance.SetSize(Screen.width, Screen.height);
                }
                return instance;
            }
        }

        // The root takes the screen size divided by the scale that fits the design size on screen.
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            float factor = Math.Min(Screen.width / (float)designResolutionX, Screen.height / (float)designResolutionY);
            SetSize(Screen.width / factor, Screen.height / factor);
        }

        // Clicks the object FindPath finds. False when nothing visible is found there.
        public static bool ClickPath(string path)
        {
            GObject found = FindPath(path);
            if (found == null)
            {
                return false;
            }
            found.Click();
            return true;
        }

        // Finds an object by the names of its parents and itself under the root ("MainUI/btn_game";
        // a shown Window goes by its contentPane's name; a number picks a list item by index); null
        // when nothing visible is there. The host shows and clicks what it finds.
        public static GObject FindPath(string path)
        {
            GComponent at = inst;
            GObject found = null;
            foreach (string part in path.Split('/'))
            {
                if (at == null)
                {
                    return null;
                }
                found = Find(at, part);
                if (found == null || !found.visible)
                {
                    return null;
                }
                Window window = found as Window;
                at = window != null ? window.contentPane : found as GComponent;
            }
            return found;
        }

        private static GObject Find(GComponent parent, string name)
        {
            for (int i = parent.children.Count - 1; i >= 0; i--)
            {
                GObject child = parent.children[i];
                Window window = child as Window;
                if (child.name == name || (window != null && window.contentPane != null && window.contentPane.name == name))
                {
                    return child;
                }
            }
            int index;
            if (int.TryParse(name, out index) && index >= 0 && index < parent.children.Count)
            {
                return parent.children[index];
            }
            return null;
        }

        private static void Tick()
        {
            if (instance == null)
            {
                return;
            }
            foreach (GObject child in instance.GetChildren())
            {
                Window window = child as Window;
                if (window != null && window.parent == instance)
                {
                    window.Update();
                }
            }
        }

        private static void Reset()
        {
            if (instance != null)
            {
                foreach (GObject child in instance.GetChildren())
                {
                    instance.RemoveChild(child);
                }
            }
            instance = null;
        }
    }

    // OnInit runs on the first Show, OnShown each time it is shown, OnUpdate each frame while shown.
    public class Window : GComponent
    {
        private GComponent pane;
        private bool inited;

        public GComponent contentPane
        {
            get { return pane; }
            set
            {
                if (pane != null)
                {
                    RemoveChild(pane);
                }
                pane = value;
                if (pane != null)
                {
                    AddChild(pane);
                }
            }
        }

        public bool isShowing
        {
            get { return parent != null; }
        }

        public void Show()
        {
            bool wasShowing = isShowing;
            GRoot.inst.AddChild(this);
            if (wasShowing)
            {
                return;
            }
            if (!inited)
            {
                inited = true;
                OnInit();
            }
            OnShown();
        }

        public void Hide()
        {
            if (parent != null)
            {
                parent.RemoveChild(this);
            }
        }

        internal void Update()
        {
            OnUpdate();
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnUpdate()
        {
        }
    }

    public class Stage
    {
        private static Stage instance;

        static Stage()
        {
            Engine.Resetting += () => instance = null;
        }

        public GameObject gameObject { get; private set; }

        public static Stage inst
        {
            get
            {
                if (instance == null)
                {
                    instance = new Stage();
                    instance.gameObject = new GameObject("Stage");
                    UnityEngine.Object.DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }

    // What the panel's UI is drawn in.
    public class Container
    {
        public RenderMode renderMode;
        public Vector2 scale = Vector2.one;
        public float rotationX;
    }

    // A component on a scene object showing one component of a package; `ui` is built on first use.
    public class UIPanel : Component
    {
        public string packageName;
        public string componentName;
        public readonly Container container = new Container();
        private GComponent view;

        public GComponent ui
        {
            get
            {
                if (view == null)
                {
                    view = UIPackage.CreateObject(packageName, componentName).asCom;
                }
                return view;
            }
        }
    }
}
