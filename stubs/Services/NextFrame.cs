// Helper of the service stand-ins (not a stand-in itself): an SDK answers a call later, so the
// stand-ins hand their answers here and they run in the Updating phase of the engine's next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class NextFrame
{
    static readonly List<Action> waiting = new List<Action>();
    static List<Action> due = new List<Action>();

    static NextFrame()
    {
        Engine.Updating += Run;
        Engine.Resetting += () =>
        {
            waiting.Clear();
            due.Clear();
        };
    }

    internal static void Add(Action answer)
    {
        waiting.Add(answer);
    }

    static void Run()
    {
        List<Action> run = due;
        due = new List<Action>(waiting);
        waiting.Clear();
        foreach (Action answer in run)
        {
            answer();
        }
    }
}
