// Stand-in for Unity's Android Java bridge (no Android device here). A small device model answers
// the calls that read the app's package: package name = Application.identifier, version name =
// Application.version, version code = the version's numbers as major * 10000 + minor * 100 + patch.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string kind;

        internal AndroidJavaObject(string kind)
        {
            this.kind = kind;
        }

        public T Call<T>(string method, params object[] args)
        {
            object answer = null;
            if (kind == "activity" && method == "getPackageName")
            {
                answer = Application.identifier;
            }
            else if (kind == "activity" && method == "getPackageManager")
            {
                answer = new AndroidJavaObject("packageManager");
            }
            else if (kind == "packageManager" && method == "getPackageInfo" && Application.identifier.Equals(args[0]))
            {
                answer = new AndroidJavaObject("packageInfo");
            }
            else
            {
                throw new InvalidOperationException("Android stand-in: no answer for " + kind + "." + method);
            }
            return (T)answer;
        }

        public T Get<T>(string field)
        {
            object answer = null;
            if (kind == "packageInfo" && field == "versionName")
            {
                answer = Application.version;
            }
            else if (kind == "packageInfo" && field == "versionCode")
            {
                answer = VersionCode();
            }
            else
            {
                throw new InvalidOperationException("Android stand-in: no field " + kind + "." + field);
            }
            return (T)answer;
        }

        /// <summary>
        /// A real versionCode is its own manifest integer, but here it is built from the version
        /// name. For example, 1.2.3 goes 1, 102, 10203; parts after the third are ignored, and
        /// missing or unparsable parts count as 0.
        /// </summary>
        static int VersionCode()
        {
            string[] parts = Application.version.Split('.');
            int code = 0;
            for (int i = 0; i < 3; i++)
            {
                int number = 0;
                if (i < parts.Length)
                {
                    int.TryParse(parts[i], out number);
                }
                code = code * 100 + number;
            }
            return code;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string field)
        {
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity")
            {
                return (T)(object)new AndroidJavaObject("activity");
            }
            throw new InvalidOperationException("Android stand-in: no static field " + className + "." + field);
        }
    }
}
