/*
 * Builds a display version string from the Unity application version and the Android package
 * version code. The version code and version name are read through Java calls on the current Unity
 * activity's package info.
 */
using UnityEngine;

namespace Fancy
{
    public static class AppInfo
    {
        public static string GetFullVersionString()
        {
            // Example: version "1.2" with version code 15 gives "Ver: 1.2 build 15".
            return string.Format("Ver: {0} build {1}", Application.version, GetBulidString());
        }

        public static string GetBulidString()
        {
            return GetAndroidVersionCode().ToString();
        }

        public static int GetAndroidVersionCode()
        {
            // The lookup goes UnityPlayer.currentActivity, then getPackageManager, then
            // getPackageInfo(packageName, 0), where flags 0 ask for no extra data. versionCode is
            // then read as an int field of PackageInfo.
            var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            var packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
            var packageName = activity.Call<string>("getPackageName");

            var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
            return packageInfo.Get<int>("versionCode");
        }

        /// <summary>
        /// Uses the same lookup as GetAndroidVersionCode but reads the versionName string field.
        /// </summary>
        public static string GetAndroidVersionName()
        {
            var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            var packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
            var packageName = activity.Call<string>("getPackageName");

            var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
            return packageInfo.Get<string>("versionName");
        }
    }
}
