/*
 * Starts analytics automatically when the runtime initializes, using a fixed channel name and
 * logging only in debug builds. Its Event overloads pass an event name, with or without a label,
 * straight to Analytics.
 */
using UnityEngine;
using Umeng;
using Calsaren.Platform;

public static class UmengControl
{
    [RuntimeInitializeOnLoadMethod]
    static void InitUmeng()
    {
        string channelName = "ftnn";
        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", channelName);
        Analytics.SetLogEnabled(Debug.isDebugBuild);
    }

    public static void Event(string name)
    {
        Analytics.Event(name);
    }

    public static void Event(string name,string label)
    {
        Analytics.Event(name, label);
    }
}
