using System;
using UnityEngine;

/// <summary>
/// The hub's saved values in PlayerPrefs: coins, points, strength, the speed game's best score and
/// guide, the movie unlock, the login type, today's ad coin count and the sign-in reward date.
/// </summary>
public static class WUtil
{
    /// <summary>
    /// Coins a rewarded video pays when the player is short of coins (ConfirmRewardPanel offers it).
    /// </summary>
    public static int coinValue = 100;

    /// <summary>
    /// Set when the movie scene (or another scene) returns to MAINUI; AdState then skips the splash ad.
    /// Kept for the app's run only.
    /// </summary>
    public static bool playMovieBack;

    public static int GetCoin()
    {
        return PlayerPrefs.GetInt("coin", 0);
    }

    public static void SetCoin(int coin)
    {
        PlayerPrefs.SetInt("coin", coin);
    }

    public static int GetPoint()
    {
        return PlayerPrefs.GetInt("point", 0);
    }

    public static void SetPoint(int point)
    {
        PlayerPrefs.SetInt("point", point);
    }

    public static float GetStrength()
    {
        return PlayerPrefs.GetFloat("strength", 0f);
    }

    public static void SetStrength(float strength)
    {
        PlayerPrefs.SetFloat("strength", strength);
    }

    public static bool GetMovideUnlock()
    {
        return PlayerPrefs.GetInt("movieUnlock", 0) == 1;
    }

    /// <summary>
    /// The movie is unlocked for good once its rewarded video was watched.
    /// </summary>
    public static void SetMovideUnlock()
    {
        PlayerPrefs.SetInt("movieUnlock", 1);
    }

    /// <summary>
    /// True once the speed game's guide was seen.
    /// </summary>
    public static bool GetFirstSpeed()
    {
        return PlayerPrefs.GetInt("firstSpeed", 0) == 1;
    }

    public static void SetFirstSpeed()
    {
        PlayerPrefs.SetInt("firstSpeed", 1);
    }

    public static int GetMyScore()
    {
        return PlayerPrefs.GetInt("myScore", 0);
    }

    public static void SetMyScore(int score)
    {
        PlayerPrefs.SetInt("myScore", score);
    }

    /// <summary>
    /// The saved login type (LoginSdkMgr.LoginType as int); 0 is a guest.
    /// </summary>
    public static int GetFirstLogin()
    {
        return PlayerPrefs.GetInt("firstLogin", 0);
    }

    public static void SetFirstLogin(int loginType)
    {
        PlayerPrefs.SetInt("firstLogin", loginType);
    }

    /// <summary>
    /// Ad coin rewards taken today (RewardCoinPanel).
    /// </summary>
    public static int GetRewardNum()
    {
        return PlayerPrefs.GetInt("rewardNum", 0);
    }

    public static void SteRewardNum(int num)
    {
        PlayerPrefs.SetInt("rewardNum", num);
    }

    /// <summary>
    /// The day the seven-day sign-in top was given, as DateTime text; DateTime.MinValue when unset.
    /// </summary>
    public static string GetRewardItemSignData()
    {
        return PlayerPrefs.GetString("rewardItemSignData", DateTime.MinValue.ToString());
    }

    public static void SetRewardItemSignData(DateTime data)
    {
        PlayerPrefs.SetString("rewardItemSignData", data.ToString());
    }
}
