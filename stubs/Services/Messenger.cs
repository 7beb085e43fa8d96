// Stand-in for the outside messaging helper Messenger: a working replacement (named events
// without arguments; broadcasting an event nobody listens to does nothing).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger
{
    static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    static Messenger()
    {
        Engine.Resetting += Cleanup;
    }

    public static void AddListener(string eventType, Action handler)
    {
        Action before;
        listeners.TryGetValue(eventType, out before);
        listeners[eventType] = before + handler;
    }

    public static void Broadcast(string eventType)
    {
        Action handlers;
        if (listeners.TryGetValue(eventType, out handlers) && handlers != null)
        {
            handlers();
        }
    }

    public static void Cleanup()
    {
        listeners.Clear();
    }
}
