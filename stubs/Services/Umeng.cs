// Stand-in for the Umeng analytics SDK (not available here): logs the calls.
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Each call here only writes a log line, whereas the real SDK sends these events and session
    /// calls to Umeng's analytics service.
    /// </summary>
    public static class Analytics
    {
        static void Tell(string call)
        {
            Debug.Log("[Umeng] " + call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Tell("start " + appKey + " channel " + channelId);
        }

        public static void SetLogEnabled(bool enabled)
        {
            Tell("log " + (enabled ? "on" : "off"));
        }

        public static void Event(string eventId)
        {
            Tell("event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Tell("event " + eventId + " " + label);
        }

        public static void onPause()
        {
            Tell("pause");
        }

        public static void onResume()
        {
            Tell("resume");
        }

        public static void onKillProcess()
        {
            Tell("kill process");
        }
    }
}
