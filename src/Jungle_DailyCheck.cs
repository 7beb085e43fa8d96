/*
 * Runs a seven-slot daily sign-in whose progress is kept as a count and a last sign date in
 * PlayerPrefs. Awake stamps MagicDataMgr.instance.curTime, then a frame later initialises the
 * reward coin panel and then this panel. Init clears a finished count of seven, paints the slots
 * and lights the red point when today is not yet signed. A click on the next slot advances the
 * count once per calendar day, and a skipped day does not reset the count.
 */
using DG.DemiLib;
using DG.Tweening;
using Lean.Touch;
using LitJson;
using NewResourceSolution;
using Newtonsoft.Json;
using QFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Jungle_DailyCheck : MonoBehaviour
{
    /// <summary>
    /// Pays sign-ins one to six by the count minus one, so the third sign-in pays coinValues[2] =
    /// 120.
    /// </summary>
    int[] coinValues = new int[] { 30, 60, 120, 200, 300, 500 };
    int signNum;
    DateTime today;
    DateTime signData;

    public Image[] signImgs;
    public Sprite[] signSprites;
    public GameObject[] qiandaoAnims;

    public GameObject redPoint;
    public int GetSignNum()
    {
        if (PlayerPrefs.HasKey("signNum"))
        {
            return PlayerPrefs.GetInt("signNum");
        }
        else
        {
            return 0;
        }
    }

    public void SetSignNum(int num)
    {
        PlayerPrefs.SetInt("signNum",num );
    }
    public string GetSignData()
    {
        return PlayerPrefs.GetString("signData", DateTime.MinValue.ToString());
    }
    public void SetSignData(DateTime data)
    {
        PlayerPrefs.SetString("signData",data.ToString() );
    }
    IEnumerator GetCurTime()
    {
        MagicDataMgr.instance.curTime = DateTime.Now;
        // A value that is not a YieldInstruction makes Unity resume on the next frame, so both
        // Init calls run one frame after Awake.
        yield return 0.1f;
        MagicDataMgr.instance.rewadCoinPanel.Init();
        Init();
    }
    private void Awake()
    {
        StartCoroutine(GetCurTime());
    }

    public void CheckPoint(bool check)
    {
        redPoint.SetActive(check);
    }
    private void Init()
    {
        today = MagicDataMgr.instance.curTime;
        Debug.Log("chechk.." + MagicDataMgr.instance.curTime + " "+ today);
        signData = DateTime.Parse(GetSignData());
        // A count of seven means the cycle finished; dropping the key makes GetSignNum return 0
        // and a new cycle starts.
        if (NeedClean())
        {
            PlayerPrefs.DeleteKey("signNum");
        }
        signNum = GetSignNum();
        InitBtnState(signNum);
    }

    private void InitBtnState(int signedDays)
    {
        for (int i = 0; i < signImgs.Length; i++)
        {
            // With two days signed, slots 0 and 1 get sprite 1 and the rest get sprite 0.
            signImgs[i].sprite = signSprites[signedDays > i ? 1 : 0];
        }
        if (!IsOneDay(signData, today))
        {
            CheckPoint(true);
            qiandaoAnims[signedDays].SetActive(true);
        }
    }

    public void OnBtnGetRewordClick(int signIdx)
    {
        // Accepts only the slot equal to the current count, and only if the last sign date is not
        // today's calendar date.
        if (signIdx != signNum || IsOneDay(signData, today))
        {
            return;
        }
        signNum++;
        signData = today;
        SetSignData(signData);
        SetSignNum(signNum);
        Debug.Log(signNum);
        signImgs[signNum - 1].sprite = signSprites[1];
        qiandaoAnims[signNum - 1].SetActive(false);
        CheckPoint(false);
        // The seventh claim stores the time through WUtil and sets toy state 13 instead of paying
        // coins; the count stays at seven until the next Init clears it.
        if (signNum < 7)
        {
            MagicDataMgr.instance.AddCoin(coinValues[signNum-1]);
            MagicDataMgr.instance.confimRewaPanel.ShowRewardPanel(coinValues[signNum - 1],0);
        }
        else if (signNum == 7)
        {
            WUtil.SetRewardItemSignData(MagicDataMgr.instance.curTime);
            MagicDataMgr.instance.myToyMgr.toyMgr.toyBtnState.SetToyUIstate(13);
            MagicDataMgr.instance.ShowTipMsg("恭喜获得陀螺!");
            Debug.Log("获得物品...");
        }
    }

    /// <summary>
    /// Compares calendar dates only, so 23:59 and 00:01 of the next day count as different days.
    /// </summary>
    bool IsOneDay(DateTime t1,DateTime t2)
    {
        if (t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day)
        {
            return true;
        }
        return false;
    }

    bool NeedClean()
    {
        signNum = GetSignNum();
        if (signNum >= 7)
        {
            return true;
        }
        return false;

    }

}
