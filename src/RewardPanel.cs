/*
 * Switches a reward panel between an address form and the saved address text, using the
 * PlayerPrefs keys "adresssend", "adress" and "startInvincibTimeKey". GetNextWeek stores next
 * Monday at the current time of day, and InRewardWeek stays true until that moment. Start clears
 * the sent flag once the stored moment has passed, so the form shows again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardPanel : MonoBehaviour
{
    public GameObject befroreAdress;
    public GameObject afterAdress;
    public InputField inputName;
    public InputField inputTel;
    public InputField inputAddress;
    public Text showText;

    /// <summary>
    /// The flag is static, so it is shared by every panel and is set from outside through
    /// SetRewardInfo.
    /// </summary>
    public static bool isLastWeekFirstReward;

    public void SetRewardInfo(bool isHave)
    {
        isLastWeekFirstReward = isHave;
    }

    public void ShowRewardPanel(bool show)
    {
        if (show)
        {
            if (LoginSdkMgr.loginMgr.IsYouke())
            {
                isLastWeekFirstReward = false;
            }
            MagicDataMgr.instance.backState = UIBackState.MyUiState.RewardPanel;

            // A missing key reads as 0, so the form is shown.
            bool adressSend = PlayerPrefs.GetInt("adresssend", 0) == 1;
            if (adressSend)
            {
                showText.text = PlayerPrefs.GetString("adress", "");
            }
            befroreAdress.SetActive(!adressSend);
            afterAdress.SetActive(adressSend);
        }
        gameObject.SetActive(show);
    }

    public void AdressCallBack()
    {
        befroreAdress.SetActive(false);
        afterAdress.SetActive(true);

        // This same text is what gets saved, so reopening the panel shows exactly it.
        showText.text = "获奖者姓名：" + inputName.text + "\n" + "获奖者电话: " + inputTel.text + "\n" + "获奖者地址: " + inputAddress.text;

        PlayerPrefs.SetInt("adresssend", 1);
        PlayerPrefs.SetString("adress", showText.text);
    }

    // Use this for initialization
    void Start()
    {
        // With no stored boundary, the fallback date lies in the past, so a sent flag is cleared
        // on every start.
        if (PlayerPrefs.GetInt("adresssend", 0) == 1 && DateTime.Now > DateTime.Parse(PlayerPrefs.GetString("startInvincibTimeKey", "8/28/1987 7:30:44 PM")))
        {
            PlayerPrefs.SetInt("adresssend", 0);
        }
    }

    public static void GetNextWeek()
    {
        // The stored moment keeps the current time of day rather than midnight.
        DateTime now = DateTime.Now;
        //获取指定日期的dayofweek       
        int dayOfWeek = Convert.ToInt32(now.DayOfWeek);
        //周日的DayOfWeek为0，要特殊处理       
        dayOfWeek = dayOfWeek == 0 ? 7 : dayOfWeek;
        //日期的递推取当前时间的日期然后用AddDays往前推进几天         
        string startInvincibTime = now.AddDays(1 - dayOfWeek + 7).ToString();
        // 1 - dayOfWeek + 7 gives the next Monday at the current time: Wednesday (3) adds 5 days,
        // Sunday (7) adds 1.
        PlayerPrefs.SetString("startInvincibTimeKey", startInvincibTime);
    }

    public static bool InRewardWeek
    {
        get
        {
            // With no boundary stored, the fallback date makes this false.
            return DateTime.Now < DateTime.Parse(PlayerPrefs.GetString("startInvincibTimeKey", "8/28/1987 7:30:44 PM"));
        }
    }
}
