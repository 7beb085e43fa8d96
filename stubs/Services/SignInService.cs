// Stand-in for the QQ and WeChat sign-in SDKs (not available here). A sign-in answers on the next
// frame with the account of env SIGNIN_USER (`id:name`; without a colon the id is also the name),
// or fails when it is unset: done(success, userId, userName), both null on failure.
using System;
using UnityEngine;

public static class SignInService
{
    public static void Login(string platform, Action<bool, string, string> done)
    {
        string user = Environment.GetEnvironmentVariable("SIGNIN_USER");
        bool ok = !string.IsNullOrEmpty(user);
        string id = null;
        string name = null;
        if (ok)
        {
            int colon = user.IndexOf(':');
            id = colon < 0 ? user : user.Substring(0, colon);
            name = colon < 0 ? user : user.Substring(colon + 1);
        }
        Debug.Log("[SignIn] " + platform + (ok ? ": signed in as " + id + " " + name : ": failed, no account"));
        NextFrame.Add(() => done(ok, id, name));
    }
}
