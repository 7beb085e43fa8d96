// Stand-in for the Umeng analytics SDK (not available here): keeps the calls in order and logs them.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        // What the analytics service was told during this run.
        internal static readonly List<string> Calls = new List<string>();

        static Analytics()
        {
            Engine.Resetting += Calls.Clear;
        }

        static void Keep(string call)
        {
            Calls.Add(call);
            Debug.Log("[Umeng] " + call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Keep("start " + appKey + " channel " + channelId);
        }

        public static void SetLogEnabled(bool enabled)
        {
            Keep("log " + (enabled ? "on" : "off"));
        }

        public static void Event(string eventId)
        {
            Keep("event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Keep("event " + eventId + " " + label);
        }

        public static void onPause()
        {
            Keep("pause");
        }

        public static void onResume()
        {
            Keep("resume");
        }

        public static void onKillProcess()
        {
            Keep("kill process");
        }
    }
}
