// Stand-in for FairyGUI's packages (UIPackage, UIObjectFactory, FairyGUI.Utils.XML). A package is the
// project's view, a plain XML file in Resources beside the assembly (Resources/UI/TuoLuo.xml):
// <package name="..."> holds <component name=".." kind=".." width=".." height=".."> elements whose
// child elements are its objects by kind (button, text, loader, list item="..", component, graph;
// visible="false" when hidden at first) and its <transition name=".." duration=".."/>s.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
    // The game's ConstructFromXML reads nothing from it.
    public class XML
    {
    }
}

namespace FairyGUI
{
    public static class UIPackage
    {
        private static readonly Dictionary<string, XElement> packages = new Dictionary<string, XElement>();

        static UIPackage()
        {
            UnityEngine.Engine.Resetting += () => packages.Clear();
        }

        // descFilePath as Resources.Load takes it: "UI/TuoLuo" reads Resources/UI/TuoLuo.xml.
        public static void AddPackage(string descFilePath)
        {
            XElement root = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", descFilePath + ".xml"));
            packages[(string)root.Attribute("name")] = root;
        }

        // Builds the component (its registered extension type where one is set); null when unknown.
        public static GObject CreateObject(string pkgName, string resName)
        {
            XElement root;
            if (pkgName == null || !packages.TryGetValue(pkgName, out root))
            {
                return null;
            }
            foreach (XElement e in root.Elements("component"))
            {
                if ((string)e.Attribute("name") == resName)
                {
                    Type type;
                    UIObjectFactory.extensions.TryGetValue("ui://" + pkgName + "/" + resName, out type);
                    return Build(e, (string)e.Attribute("kind") ?? "component", type, pkgName);
                }
            }
            return null;
        }

        private static GObject Build(XElement e, string kind, Type type, string pkgName)
        {
            GObject obj;
            if (type != null)
            {
                obj = (GObject)Activator.CreateInstance(type);
            }
            else if (kind == "button")
            {
                obj = new GButton();
            }
            else if (kind == "text")
            {
                obj = new GTextField();
            }
            else if (kind == "loader")
            {
                obj = new GLoader();
            }
            else if (kind == "list")
            {
                obj = new GList();
            }
            else if (kind == "component")
            {
                obj = new GComponent();
            }
            else
            {
                obj = new GObject();
            }
            obj.name = (string)e.Attribute("name") ?? "";
            obj.visible = (string)e.Attribute("visible") != "false";
            obj.SetSize((float?)e.Attribute("width") ?? 0f, (float?)e.Attribute("height") ?? 0f);
            GButton button = obj as GButton;
            if (button != null)
            {
                button.check = (string)e.Attribute("mode") == "check";
            }
            GList list = obj as GList;
            if (list != null)
            {
                string item = (string)e.Attribute("item");
                list.newItem = () => CreateObject(pkgName, item);
            }
            GComponent com = obj as GComponent;
            if (com != null)
            {
                foreach (XElement child in e.Elements())
                {
                    string childKind = child.Name.LocalName;
                    if (childKind == "transition")
                    {
                        com.transitions.Add(new Transition((string)child.Attribute("name"), (float)child.Attribute("duration")));
                    }
                    else
                    {
                        com.AddChild(Build(child, childKind, null, pkgName));
                    }
                }
                com.ConstructFromXML(new FairyGUI.Utils.XML());
            }
            return obj;
        }
    }

    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();

        static UIObjectFactory()
        {
            UnityEngine.Engine.Resetting += () => extensions.Clear();
        }

        public static void SetPackageItemExtension(string url, Type type)
        {
            extensions[url] = type;
        }
    }
}
