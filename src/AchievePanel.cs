using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievements panel: one UIAchievement card per achievement, made from the stack's template on
/// the first showing and refreshed on each. An achievement's count is the saved int named by its Key,
/// its tiers passed are saved under Key + "_progress". The red dot shows while a reward is ready.
/// </summary>
public class AchievePanel : MonoBehaviour
{
    public AchievementInfromation[] achievements;
    public AchievenmentStack stack;
    public GameObject redPoint;

    List<UIAchievement> cards = new List<UIAchievement>();
    bool rewardReady;

    public void ShowAcievepanel(bool show)
    {
        if (show)
        {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.achievePanel;
            rewardReady = false;
            for (int i = 0; i < achievements.Length; i++)
            {
                if (i == cards.Count)
                {
                    GameObject go = Instantiate(stack.AchievementTemplate);
                    go.transform.SetParent(stack.StackPanels[0]);
                    go.SetActive(true);
                    cards.Add(go.GetComponent<UIAchievement>());
                }
                AchievementInfromation info = achievements[i];
                AchievementState state = new AchievementState(PlayerPrefs.GetInt(info.Key + "_progress", 0));
                state.eventCount = PlayerPrefs.GetInt(info.Key, 0);
                cards[i].Set(info, state, true);
            }
        }
        gameObject.SetActive(show);
    }

    /// <summary>
    /// Called by each card of a refresh with whether its reward is ready; one ready card keeps the dot on.
    /// </summary>
    public void RefreshPoint(bool canGetReward)
    {
        rewardReady = rewardReady || canGetReward;
        redPoint.SetActive(rewardReady);
    }
}
