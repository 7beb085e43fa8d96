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
        DateTime lastData = DateTime.Parse(WUtil.GetRewardItemSignData());
        int days = (int)(today - lastData).TotalHours;
        Debug.Log(today + " " + lastData + " 还剩下" + days / 24);
        if (days <= 24*7)
        {
            tttt.text = "剩余"+ (7 - days / 24)+ "天使用期限";
        }
    }
    public void ShowTip()
    {
        MagicDataMgr.instance.ShowTipMsg("签到七天可领取");
    }
}
