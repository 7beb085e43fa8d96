/*
 * Switches among three panel groups by a state number, and state 2 is allowed only when the player
 * can claim a reward. Other scripts reach it through the static Instance that Start sets, so a
 * call made before Start runs finds it null.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompetitionProgress : MonoBehaviour
{

    public static CompetitionProgress Instance;

    public GameObject GameObjectState1;
    public GameObject GameObjectState2;
    public GameObject GameObjectState3;

    public Text TextLaskWeek;
    public Text CurrentWeek;

    void Start()
    {
        Instance = this;
    }

    public void SetUIState(int i)
    {
        // Outside the reward week, state 2 needs last week's first-place flag or at least 10
        // medals. With 12 medals the second path runs and leaves 2; inside the reward week neither
        // check applies.
        if(i == 2)
        {
            if (!(RewardPanel.InRewardWeek))
            {
                if (LastWeekFirst())
                {
                    RewardPanel.GetNextWeek();
                }
                else if (MedalActivity.MedalCount >= 10)
                {
                    RewardPanel.GetNextWeek();
                    // Medals are spent only when the flag was false, so a player with the flag
                    // keeps every medal.
                    MedalActivity.MedalCount -= 10;
                }
                else
                {
                    AlertText.Instance.ShowTextAlert("您不符合领奖条件!");
                    // Returning here leaves the current panels as they were.
                    return;
                }
            }
        }


        // State 0 hides all groups, 1 shows groups one and two, 2 shows one and three, and any
        // other number changes nothing.
        switch (i)
        {

            case 0:
                GameObjectState1.SetActive(false);
                GameObjectState2.SetActive(false);
                GameObjectState3.SetActive(false);
                break;
            case 1:
                GameObjectState1.SetActive(true);
                GameObjectState2.SetActive(true);
                GameObjectState3.SetActive(false);
                UpdateUI();
                break;
            case 2:
                GameObjectState1.SetActive(true);
                GameObjectState2.SetActive(false);
                GameObjectState3.SetActive(true);
                break;
            default:
                break;
        }
    }

    private bool LastWeekFirst()
    {
        return RewardPanel.isLastWeekFirstReward;
    }

    private void UpdateUI()
    {
        LoginSdkMgr.loginMgr.IsYouke();
    }
}
