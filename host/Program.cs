// The host: plays the Unity player's part. `dotnet run --project host -- [SCENE]` builds the scene
// (default Loading), runs fixed frames and then takes a player's input from stdin, one command a
// line: tap Type.Method [args] | click Path | press Button [N] | type Field TEXT | drag Name DX | swipe X0 Y0 X1 Y1 [SECONDS] | show Path|Type.member | gui Label | touch [x y [SECONDS]] | key KeyCode | accel X Y Z | pause true|false | wait SECONDS | quit.
// Log lines are printed as the game writes them (Debug writes to the console).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public const int Seed = 1;

        public static int Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "Loading");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Command(line))
                {
                    return 0;
                }
            }
            Engine.Quit();
            return 0;
        }

        /// <summary>A fresh engine with that scene loaded and a second of frames run.</summary>
        public static void Start(string scene)
        {
            Engine.Reset();
            Scenes.Install();
            UnityEngine.Random.InitState(Seed);
            SceneManager.LoadScene(scene);
            Engine.RunSeconds(1f);
        }

        /// <summary>One command line, then half a second of frames; false after quit.</summary>
        public static bool Command(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (words[0])
                {
                    case "tap":
                        Tap(words[1], words.Skip(2).ToArray());
                        break;
                    case "click":
                        if (!FairyGUI.GRoot.ClickPath(words[1]))
                        {
                            Console.WriteLine("nothing to click at " + words[1]);
                        }
                        break;
                    case "touch":
                        Vector2 at = words.Length > 2
                            ? new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture))
                            : new Vector2(Screen.width / 2f, Screen.height / 2f);
                        Input.SetTouch(TouchPhase.Began, at);
                        Engine.Frame();
                        for (int held = words.Length > 3 ? (int)(float.Parse(words[3], CultureInfo.InvariantCulture) * 60f) : 0; held > 0; held--)
                        {
                            Input.SetTouch(TouchPhase.Stationary, at);
                            Engine.Frame();
                        }
                        Input.SetTouch(TouchPhase.Ended, at);
                        break;
                    case "press":
                        Press(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                        break;
                    case "type":
                        (GameObject.Find(words[1])?.GetComponent<UnityEngine.UI.InputField>() ?? throw new ArgumentException("no active input field " + words[1]))
                            .text = string.Join(" ", words.Skip(2));
                        break;
                    case "drag":
                        Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                        break;
                    case "swipe":
                        Swipe(words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray());
                        break;
                    case "show":
                        Show(line.Trim().Substring(4).Trim());
                        return true;
                    case "gui":
                        GUI.Tap(line.Trim().Substring(4).Trim());
                        break;
                    case "pause":
                        Engine.Pause(bool.Parse(words[1]));
                        break;
                    case "accel":
                        Input.SetAcceleration(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture),
                            float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                        // One frame only, as a touch: accels in a row are quick shakes.
                        Engine.Frame();
                        return true;
                    case "key":
                        Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                        break;
                    case "wait":
                        Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                        return true;
                    case "quit":
                        Engine.Quit();
                        return false;
                    default:
                        Console.WriteLine("commands: tap Type.Method [args] | click Path | press Button [N] | type Field TEXT | drag Name DX | swipe X0 Y0 X1 Y1 [SECONDS] | show Path|Type.member | gui Label | touch [x y [SECONDS]] | key KeyCode | accel X Y Z | pause true|false | wait SECONDS | quit");
                        return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + (e.InnerException ?? e).Message);
            }
            Engine.RunSeconds(0.5f);
            return true;
        }

        // A finger on a uGUI button: the onClick of the nth (from 1) active Button of that name, when it takes clicks.
        static void Press(string name, int nth)
        {
            UnityEngine.UI.Button button = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).ElementAtOrDefault(nth - 1)
                ?.GetComponent<UnityEngine.UI.Button>() ?? throw new ArgumentException("no active button " + name + (nth > 1 ? " " + nth : ""));
            if (button.interactable && button.enabled)
            {
                button.onClick.Invoke();
            }
            else
            {
                Console.WriteLine(name + " takes no clicks");
            }
        }

        // A finger dragged dx pixels sideways across the named active object: its drag handlers begin, move, end.
        static void Drag(string name, float dx)
        {
            GameObject go = GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
            var still = new UnityEngine.EventSystems.PointerEventData();
            go.GetComponent<UnityEngine.EventSystems.IBeginDragHandler>()?.OnBeginDrag(still);
            go.GetComponent<UnityEngine.EventSystems.IDragHandler>()?.OnDrag(new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(dx, 0f) });
            go.GetComponent<UnityEngine.EventSystems.IEndDragHandler>()?.OnEndDrag(still);
        }

        // A finger held down at (x0, y0), moved to (x1, y1) over SECONDS (default 0.5), then lifted.
        static void Swipe(float[] numbers)
        {
            int frames = Math.Max(1, (int)((numbers.Length > 4 ? numbers[4] : 0.5f) * 60f));
            for (int i = 0; i <= frames; i++)
            {
                float p = i / (float)frames;
                Input.SetMouse(0, true, new Vector2(numbers[0] + (numbers[2] - numbers[0]) * p, numbers[1] + (numbers[3] - numbers[1]) * p));
                Engine.Frame();
            }
            Input.SetMouse(0, false, new Vector2(numbers[2], numbers[3]));
        }

        // Prints the FairyGUI object at that path (as click finds it) with its children, else the
        // member Type.member of the active component of that type (objects: name, position, rotation,
        // the text of a Text and the texts of a FairyGUI panel on them; lists: each item).
        static void Show(string what)
        {
            FairyGUI.GObject ui = FairyGUI.GRoot.FindPath(what);
            if (ui != null)
            {
                ShowUi(ui, "");
                return;
            }
            int dot = what.LastIndexOf('.');
            if (dot < 0)
            {
                Console.WriteLine("nothing shown at " + what);
                return;
            }
            object component = Active(what.Substring(0, dot));
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            MemberInfo member = component.GetType().GetMember(what.Substring(dot + 1), all).FirstOrDefault()
                ?? throw new ArgumentException("no member " + what);
            object value = member is FieldInfo f ? f.GetValue(component) : ((PropertyInfo)member).GetValue(component);
            foreach (object v in value is System.Collections.IList list ? list.Cast<object>() : new[] { value })
            {
                GameObject go = v as GameObject ?? (v as Component)?.gameObject;
                FairyGUI.UIPanel panel = go ? go.GetComponentInChildren<FairyGUI.UIPanel>() : null;
                UnityEngine.UI.Text text = go ? go.GetComponent<UnityEngine.UI.Text>() : null;
                Console.WriteLine(!go ? what + " = " + (v ?? "null") : go.name + " at " + go.transform.position + " turned " + go.transform.eulerAngles
                    + (go.activeInHierarchy ? "" : " (inactive)") + (text ? " \"" + text.text + "\"" : "") + (panel ? " " + string.Join(" ", panel.ui.GetChildren().Select(c => c.name + "=" + c.text)) : ""));
            }
        }

        static void ShowUi(FairyGUI.GObject o, string indent)
        {
            Console.Write(o is FairyGUI.Window ? "" : indent + o.name + (o.text != null ? " \"" + o.text + "\"" : "") + (o is FairyGUI.GLoader l ? " url=" + l.url : "")
                + (o is FairyGUI.GButton b ? (b.icon != null ? " icon=" + b.icon : "") + (b.selected ? " selected" : "") : "") + (o.position.Equals(Vector3.zero) ? "" : " at " + o.position) + (o.visible ? "" : " hidden") + "\n");
            foreach (FairyGUI.GObject child in o is FairyGUI.GComponent c ? c.GetChildren() : new FairyGUI.GObject[0])
            {
                ShowUi(child, o is FairyGUI.Window ? indent : indent + "  ");
            }
        }

        // The active component of that type, by full or short name.
        static object Active(string typeName)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name == "Stubs" || a.GetReferencedAssemblies().Any(n => n.Name == "Stubs"))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == typeName || t.Name == typeName))
                .OrderBy(t => t.FullName == typeName ? 0 : 1)
                .FirstOrDefault() ?? throw new ArgumentException("no component type " + typeName);
            return typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null)
                ?? throw new ArgumentException("no active " + typeName + " in the scene");
        }

        // As a Button's onClick would: the public method of the active component of that type.
        static void Tap(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot);
            string methodName = target.Substring(dot + 1);
            object component = Active(typeName);
            Type type = component.GetType();
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new ArgumentException(typeName + " has no public " + methodName + " taking " + args.Length + " arguments");
            object[] values = method.GetParameters()
                .Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i], true)
                    : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture))
                .ToArray();
            method.Invoke(component, values);
        }
    }
}
