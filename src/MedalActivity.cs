/*
 * Grants medals at most once per week according to last week's rank, and shows one UI object for
 * each medal held. Start waits for a nonzero rank and then asks for network time. The callback
 * turns that time into a year and week, and a CryptoPrefs flag keyed by both blocks a second grant
 * in the same week. The total is stored in CryptoPrefs behind the static MedalCount, which
 * CompetitionProgress also spends.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

public class MedalActivity : MonoBehaviour {
    private int LastWeekRanking;

    public GameObject[] GameObjectMedalUI;

    IEnumerator Start()
    {
        // Last week's rank reads 0 while its answer is still out.
        while (LastWeekIndex() == 0)
            yield return null;
        NetworkTime.GetCurrretTime(UpdateMedalCount, this);
    }

    private void UpdateMedalCount(bool success,string timeString)
    {
        //Use TIme Server 
        if (!success)
            return;
        LastWeekRanking = LastWeekIndex();
        DateTime today = DateTime.MinValue;
        DateTime epoch = System.TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1), TimeZoneInfo.Local);
        // timeString is read as milliseconds since 1970, and 8 hours are added on top of the
        // local-time conversion before the week is found.
        today = epoch.AddMilliseconds(Convert.ToDouble(timeString)).AddHours(8);
        today.ToString();
        int week = weekofyear(today);

        if (CryptoPrefs.GetInt("MedalGetValid" + today.Year.ToString() + week.ToString(), 0) == 0)
        {
            // The flag is written before medals are added, and year and week are joined with no
            // separator.
            CryptoPrefs.SetInt("MedalGetValid" + today.Year.ToString() + week.ToString(), 1);
            // Rankings 1 and 2 give 5, ranking 3 gives 3, and any other value up to 10 gives 2. Above
            // 10 gives nothing.
            if (LastWeekRanking <= 2)
            {
                MedalCount += 5;
            }
            else if (LastWeekRanking == 3)
            {
                MedalCount += 3;
            }
            else if(LastWeekRanking <= 10)
            {
                MedalCount += 2;
            }else if (LastWeekRanking < 10)
            {
                MedalCount += 1;
            }
            UpdateMedalUI();
        }
    }


    private void UpdateMedalUI()
    {
        for (int i = 0; i < GameObjectMedalUI.Length;i++)
        {
            // With MedalCount 3 and five objects, indices 0 to 2 are shown and 3 to 4 are hidden.
            if (i < MedalCount)
            {
                GameObjectMedalUI[i].SetActive(true);
            }
            else
            {
                GameObjectMedalUI[i].SetActive(false);
            }
        }
    }


    //Get Lask Week
    public int LastWeekIndex()
    {
        return MagicDataMgr.instance.mailPanel.GetMyRank();
    }

    //Is to Year's WeekIndex
    public static int weekofyear(DateTime dtime)
    {
        int ret = 0;
        DateTime firstDay = DateTime.Parse(dtime.Year.ToString() + "-1-1");
        // Steps by 7 from the weekday index of January 1 plus one. If January 1 is a Tuesday (2),
        // i starts at 3, so days 1 and 2 give week 0, day 3 gives 1 and day 10 gives 2.
        for (int i = (int)firstDay.DayOfWeek + 1; i <= dtime.DayOfYear; i += 7)
            ret++;
        return ret;
    }


    public static int MedalCount
    {
        get
        {
            // The value persists between sessions, and a missing key reads as 0.
            return CryptoPrefs.GetInt("MedalCount", 0);
        }
        set
        {
            CryptoPrefs.SetInt("MedalCount", value);
        }
    }
}
