using System;
using UnityEngine;

/// <summary>
/// One achievement as set in the inspector. Its target starts at achivementCount and grows by addNum
/// per tier passed (see UIAchievement.Set); Description is a format string taking the target.
/// Key names the saved PlayerPrefs int the achievement counts.
/// </summary>
[Serializable]
public class AchievementInfromation
{
    public int addNum;
    public int achivementCount;
    public int RewardCoin;
    public string Description;
    public Sprite Icon;
    public string Key;
}
