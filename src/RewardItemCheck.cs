/*
 * Shows how many of seven days remain, counted from the date returned by
 * WUtil.GetRewardItemSignData, and shows a hint tip on request.
 */
using DG.DemiLib;
using DG.Tweening;
using Lean.Touch;
using LitJson;
using NewResourceSolution;
using Newtonsoft.Json;
using QFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardItemCheck : MonoBehaviour
{
    public Text tttt;
    void Start()
    {
        DateTime today = MagicDataMgr.instance.curTime;
        DateTime lastDate = DateTime.Parse(WUtil.GetRewardItemSignData());
        int hours = (int)(today - lastDate).TotalHours;
        Debug.Log(today + " " + lastDate + " 还剩下" + hours / 24);
        if (hours <= 24*7)
        {
            // Whole days are truncated: 50 hours gives 50 / 24 = 2, so 5 days remain.
            tttt.text = "剩余"+ (7 - hours / 24)+ "天使用期限";
        }
    }
    public void ShowTip()
    {
        MagicDataMgr.instance.ShowTipMsg("签到七天可领取");
    }
}
