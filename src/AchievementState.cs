/*
 * Serializable counters for one achievement; UIAchievement.Set derives the target from Progress
 * and compares eventCount against it.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementState
{
    //解锁状态
    [SerializeField]
    public int Progress;

    //达成的数量
    [SerializeField]
    public int eventCount;


    public AchievementState(int NewProgress)
    {
        Progress = NewProgress;
    }

    public AchievementState()
    {

    }
}
