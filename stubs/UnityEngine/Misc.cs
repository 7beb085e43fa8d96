// Stand-ins for UnityEngine's small services (Unity is not available here): Application, Debug,
// Time, Screen, SystemInfo, Camera, LayerMask, JsonUtility, Resources, TextAsset and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static string version
        {
            // Fixed here, while Unity returns the version set in the project's player settings.
            get { return "1.0.0"; }
        }

        /// <summary>The package name (the Android bridge stand-in answers it).</summary>
        public static string identifier
        {
            // Fixed here, while Unity returns the application identifier from the build settings.
            get { return "com.example.tops"; }
        }

        /// <summary>UNITY_PERSISTENT_DATA_PATH, else save/ under the current folder; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "save" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Reachable only when the server replacement is set (STUB_SERVER).</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                return NetworkStub.Reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static void OpenURL(string url)
        {
            // Only logs the address here, while Unity hands it to the system to open.
            Debug.Log("[Application] open " + url);
        }

        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }
    }

    /// <summary>Lines go to Engine.Log and the console.</summary>
    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always true here, while Unity gives true only in the editor and in development
            // builds.
            get { return true; }
        }

        static void Write(string line)
        {
            Engine.Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message)
        {
            Write(message?.ToString() ?? "Null");
        }

        public static void LogWarning(object message)
        {
            // The [Warning] and [Error] prefixes exist only in this stub. Unity logs the message
            // text as given and records the severity as the log type.
            Write("[Warning] " + message);
        }

        public static void LogError(object message)
        {
            Write("[Error] " + message);
        }

        /// <summary>
        /// Draws nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>Fixed frames of 1/60 s (the host runs them), so runs repeat.</summary>
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return Engine.Dt; }
        }

        public static float fixedDeltaTime
        {
            get { return Engine.Dt; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed portrait size here, while Unity reports the current screen or window size in
            // pixels.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            // Fixed text here, while Unity reports the device's model.
            get { return "Stand-in phone"; }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }
    }

    public struct LayerMask
    {
        static Dictionary<string, int> layers;

        /// <summary>From ProjectSettings/TagManager.txt beside the assembly ("index name" a line); -1 when unknown.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int>();
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.txt")))
                {
                    string[] parts = line.Trim().Split(' ', 2);
                    if (parts.Length == 2 && int.TryParse(parts[0], out int index))
                    {
                        layers[parts[1]] = index;
                    }
                }
            }
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    /// <summary>Public and [SerializeField] fields, as Unity's JsonUtility (no properties).</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Serialization.Fields(objectType)
                    .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string name, string text)
        {
            objName = name;
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        static readonly string[] extensions = { ".json", ".txt", ".xml", ".bytes" };
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

        internal static void Clear()
        {
            texts.Clear();
        }

        /// <summary>
        /// The object the host registered at that path (a prefab's component when a component type is
        /// asked), else a TextAsset from Resources/&lt;path&gt;.json|.txt|.xml|.bytes beside the assembly, else null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            Object found = Engine.Resource(path);
            if (found is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                found = go.GetComponent(type);
            }
            else if (found is Component c && type == typeof(GameObject))
            {
                found = c.gameObject;
            }
            if (found)
            {
                return type.IsInstanceOfType(found) ? found : null;
            }
            if (!type.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            if (!texts.TryGetValue(path, out TextAsset text))
            {
                foreach (string ext in extensions)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file))
                    {
                        text = new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
                        texts[path] = text;
                        break;
                    }
                }
            }
            return text;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }
    }

    // ---- attributes ----

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        /// <summary>
        /// The height is dropped here, while Unity keeps it in the attribute's height field.
        /// </summary>
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    /// <summary>AddComponent adds the required component first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    /// <summary>The static method runs when the engine starts (Engine.Reset).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
