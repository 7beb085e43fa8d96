// Stand-in for the outside in-game log viewer Reporter. Each OnGUIDraw takes the log lines written
// since the Reporter woke and keeps them; it draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    // The lines it was handed (tests read them).
    public readonly List<string> lines = new List<string>();
    int seen;

    void Awake()
    {
        seen = Engine.Log.Count;
    }

    public void OnGUIDraw()
    {
        if (seen > Engine.Log.Count)
        {
            seen = 0;
        }
        for (int i = seen; i < Engine.Log.Count; i++)
        {
            lines.Add(Engine.Log[i]);
        }
        seen = Engine.Log.Count;
    }
}
