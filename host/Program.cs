// The host: plays the Unity player's part. `dotnet run --project host -- [SCENE]` builds the scene
// (default Loading), runs fixed frames and then takes a player's input from stdin, one command a
// line: tap Type.Method [args] | click Path | touch [x y] | key KeyCode | wait SECONDS | quit.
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
                        Input.SetTouch(TouchPhase.Ended, at);
                        break;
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
                        Console.WriteLine("commands: tap Type.Method [args] | click Path | touch [x y] | key KeyCode | wait SECONDS | quit");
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

        // As a Button's onClick would: the public method of the active component of that type.
        static void Tap(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot);
            string methodName = target.Substring(dot + 1);
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name == "Stubs" || a.GetReferencedAssemblies().Any(n => n.Name == "Stubs"))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == typeName || t.Name == typeName))
                .OrderBy(t => t.FullName == typeName ? 0 : 1)
                .FirstOrDefault() ?? throw new ArgumentException("no component type " + typeName);
            object component = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null)
                ?? throw new ArgumentException("no active " + typeName + " in the scene");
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
