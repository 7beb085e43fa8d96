// Stand-in for FairyGUI's display objects (GObject, GComponent, GButton, GTextField, GLoader, GList)
// and its click events. They keep state and draw nothing; the host clicks them through GRoot.ClickPath.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public enum RelationType
    {
        Size
    }

    public class EventListener
    {
        private readonly List<Action> callbacks = new List<Action>();

        public void Add(Action callback)
        {
            if (!callbacks.Contains(callback))
            {
                callbacks.Add(callback);
            }
        }

        public void Set(Action callback)
        {
            callbacks.Clear();
            callbacks.Add(callback);
        }

        internal void Call()
        {
            foreach (Action callback in callbacks.ToArray())
            {
                callback();
            }
        }
    }

    public class GObject
    {
        public string name = "";
        public bool visible = true;
        /// <summary>
        /// This is a plain field here, so setting it does not reorder the parent's children, unlike
        /// FairyGUI, which moves the object among its siblings by sorting order.
        /// </summary>
        public int sortingOrder;
        public Vector3 position;
        public Vector2 scale = Vector2.one;
        public string text;
        public readonly EventListener onClick = new EventListener();

        internal GComponent parent;
        internal bool disposed;

        public float width { get; private set; }

        public float height { get; private set; }

        public GComponent asCom
        {
            get { return this as GComponent; }
        }

        public GButton asButton
        {
            get { return this as GButton; }
        }

        public GTextField asTextField
        {
            get { return this as GTextField; }
        }

        public GLoader asLoader
        {
            get { return this as GLoader; }
        }

        public GList asList
        {
            get { return this as GList; }
        }

        // Sizes are not followed: only GRoot's and the tip box's own sizes are read.
        public void AddRelation(GObject target, RelationType relationType)
        {
        }

        public void MakeFullScreen()
        {
            SetSize(GRoot.inst.width, GRoot.inst.height);
        }

        internal void SetSize(float w, float h)
        {
            width = w;
            height = h;
        }

        internal virtual void Click()
        {
            onClick.Call();
        }

        public virtual void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            if (parent != null)
            {
                parent.RemoveChild(this);
            }
        }
    }

    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public int numChildren
        {
            get { return children.Count; }
        }

        public GObject AddChild(GObject child)
        {
            if (child.parent != null)
            {
                child.parent.RemoveChild(child);
            }
            children.Add(child);
            child.parent = this;
            return child;
        }

        internal void RemoveChild(GObject child)
        {
            children.Remove(child);
            child.parent = null;
        }

        public GObject GetChild(string name)
        {
            return children.Find(c => c.name == name);
        }

        public GObject[] GetChildren()
        {
            return children.ToArray();
        }

        public Transition GetTransition(string name)
        {
            return transitions.Find(t => t.name == name);
        }

        // Runs after the package has built the children and transitions; extensions add their setup.
        public virtual void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
        }

        public override void Dispose()
        {
            if (disposed)
            {
                return;
            }
            foreach (Transition t in transitions)
            {
                t.Stop();
            }
            foreach (GObject child in children.ToArray())
            {
                child.Dispose();
            }
            base.Dispose();
        }
    }

    public class GButton : GComponent
    {
        public string icon;
        public bool selected;

        // A check button (mode="check" in the view) toggles `selected` before onClick runs.
        internal bool check;

        public string title
        {
            get { return text; }
            set { text = value; }
        }

        internal override void Click()
        {
            if (check)
            {
                selected = !selected;
            }
            base.Click();
        }
    }

    public class GTextField : GObject
    {
    }

    public class GLoader : GObject
    {
        public string url;
    }

    // Every item exists as a child (virtual or not); itemRenderer runs for each item when numItems is
    // set and on RefreshVirtualList.
    public class GList : GComponent
    {
        public Action<int, GObject> itemRenderer;

        // Builds one item (the list's item component in the view).
        internal Func<GObject> newItem;

        public void SetVirtual()
        {
        }

        public int numItems
        {
            get { return children.Count; }
            set
            {
                while (children.Count > value)
                {
                    // Surplus items are disposed and new ones are built fresh by newItem, while
                    // FairyGUI returns removed items to a pool and reuses them. As a result,
                    // itemRenderer here never sees an item left over from an earlier render.
                    children[children.Count - 1].Dispose();
                }
                while (children.Count < value)
                {
                    AddChild(newItem());
                }
                RefreshVirtualList();
            }
        }

        public void RefreshVirtualList()
        {
            for (int i = 0; i < children.Count; i++)
            {
                if (itemRenderer != null)
                {
                    itemRenderer(i, children[i]);
                }
            }
        }
    }
}
