// Test helper: each test starts from a fresh engine, fresh PlayerPrefs and its own persistent data
// folder, with the environment settings cleared. Tests run one at a time: the engine is one world.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class World
    {
        /// <summary>A fresh world; with a scene name, the host starts that scene as `dotnet run` would.</summary>
        public static string Fresh(string scene = null)
        {
            string dir = Path.Combine(Path.GetTempPath(), "tops-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
            foreach (string name in new[] { "STUB_SERVER", "SIGNIN_USER", "ADS_OFF" })
            {
                Environment.SetEnvironmentVariable(name, null);
            }
            // The Gyro game's statics start afresh too, as in a new run of the app.
            Gyro.UserData.Destroy();
            Gyro.GameSettings.activeSettings = null;
            Engine.Reset();
            Gyro.LoginData.Instance.Load();
            if (scene != null)
            {
                Host.Program.Start(scene);
            }
            return dir;
        }

        /// <summary>The hub's MagicDataMgr.</summary>
        public static MagicDataMgr Hub
        {
            get { return MagicDataMgr.instance; }
        }

        /// <summary>Whether an active object of that name is in the scene.</summary>
        public static bool Active(string name)
        {
            return GameObject.Find(name) != null;
        }

        /// <summary>The text of the uGUI Text on the active object of that name.</summary>
        public static string Text(string name)
        {
            return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        }

        /// <summary>The active component of that type in the scene.</summary>
        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }
    }
}
