/*
 * Keeps the gold and trophy totals in PlayerPrefs and changes them by a signed amount, returning
 * the stored total; an unset key reads as 0.
 */
using UnityEngine;

public class MoneyDataChange : MonoBehaviour
{
    public static int OnGetTotalGold()
    {
        return PlayerPrefs.GetInt(DataInfos.Player_total_gold);
    }
    public static int OnGetTotalReward()
    {
        return PlayerPrefs.GetInt(DataInfos.Player_total_reward);
    }
    /// <summary>
    /// No lower bound is enforced. Callers compare the price with the total before passing a
    /// negative amount; for example, 500 and -300 leave 200.
    /// </summary>
    public static int OnGoldChange(int gold)
    {
        int total = PlayerPrefs.GetInt(DataInfos.Player_total_gold);
        total += gold;
        PlayerPrefs.SetInt(DataInfos.Player_total_gold, total);
        return PlayerPrefs.GetInt(DataInfos.Player_total_gold);
    }
    public static int OnRewardChange(int reward)
    {
        int total = PlayerPrefs.GetInt(DataInfos.Player_total_reward);
        total += reward;
        PlayerPrefs.SetInt(DataInfos.Player_total_reward, total);
        return PlayerPrefs.GetInt(DataInfos.Player_total_reward);
    }
}
