/*
 * Lets the player claim a 100-coin reward up to five times per calendar day. Init, called from
 * Jungle_DailyCheck, zeroes the WUtil count when the stored claim date is not today; BtnCoin
 * raises the count, saves the date and starts a 60-second countdown reported through SetTImeText.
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
public class RewardCoinPanel : MonoBehaviour
{
    int rewardNum;//当前次数
    int limitNum = 5;//上限
    public Text numText;
    public CountTime countThisTime;
    public Text timeText;
    public GameObject daojishiObj;
    public void Init()
    {
        DateTime today = MagicDataMgr.instance.curTime;
        // The default is DateTime.MinValue, so with no saved claim the count is reset to 0.
        DateTime lastDate = DateTime.Parse(GetSignData());
        if (!IsOneDay(lastDate, today))
        {
            WUtil.SteRewardNum(0);
        }
        rewardNum = WUtil.GetRewardNum();
        numText.text = rewardNum + "/"+ limitNum;
    }
    public void BtnCoin()
    {
        if (rewardNum < limitNum)
        {
            rewardNum++;
            WUtil.SteRewardNum(rewardNum);
            SetSignData(MagicDataMgr.instance.curTime);
            MagicDataMgr.instance.SetAdCoin(100, false);
            numText.text = rewardNum + "/" + limitNum;
            // countThisTime reports the remaining seconds to SetTImeText; the label is set to
            // 01:00 here as the first value.
            countThisTime.StartCount(SetTImeText, 60);
            timeText.text = "01:00";
            daojishiObj.SetActive(true);
        }
    }
    public void SetTImeText(int time)
    {
        // A negative time ends the countdown and hides its overlay; otherwise 75 seconds shows as
        // 01:15.
        if (time < 0)
        {
            daojishiObj.SetActive(false);
        }
        else {
            timeText.text = string.Format("{0:d2}:{1:d2}", time / 60, time % 60);
        }
    }
    public void ShowHidePanel(bool show)
    {
        gameObject.SetActive(show);
    }

    public string GetSignData()
    {
        return PlayerPrefs.GetString("rewardcoinData", DateTime.MinValue.ToString());
    }

    public void SetSignData(DateTime data)
    {
        PlayerPrefs.SetString("rewardcoinData", data.ToString());
    }
    bool IsOneDay(DateTime t1, DateTime t2)
    {
        if (t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day)
        {
            return true;
        }
        return false;
    }

}
