/*
 * Fetches the current time from a fixed web endpoint on a coroutine that runs on the caller's
 * MonoBehaviour, and reports back through a callback with a success flag and text. Network errors,
 * HTTP errors and blank bodies give false and null. Otherwise the body without its first two
 * characters is passed on.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System;

public static class NetworkTime
{
    public static void GetCurrretTime(Action<bool, string> action, MonoBehaviour behaviour)
    {
        behaviour.StartCoroutine(GetCurTime(action));
    }

    private static IEnumerator GetCurTime(Action<bool, string> action)
    {
        UnityWebRequest www = UnityWebRequest.Get("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
        yield return www.SendWebRequest();
        string result = www.downloadHandler.text;
        if(www.isNetworkError || www.isHttpError)
        {
            action(false, null);
        }
        else
        {
            if(result == "" || result.Trim() == "")
            {
                action(false, null);
            }
            else
            {
                action(true, result.Substring(2));
            }
        }
        www.Dispose();
    }
}
