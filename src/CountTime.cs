using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A countdown: each second it reports the seconds left, down to -1 (the end).
/// </summary>
public class CountTime : MonoBehaviour
{
    public void StartCount(Action<int> onTick, int seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Count(onTick, seconds));
    }

    IEnumerator Count(Action<int> onTick, int seconds)
    {
        for (int left = seconds - 1; left >= -1; left--)
        {
            yield return new WaitForSeconds(1);
            onTick(left);
        }
    }
}
