/*
 * Checks that the name, phone and address fields are all filled in, then switches the competition
 * UI to state 1 and opens the reward panel. The phone and address are sent with the login info
 * unless IsYouke reports true.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddAddress : MonoBehaviour
{
    public InputField inputName;
    public InputField inputTEL;
    public InputField inputAddress;
    public RewardPanel rewardPanel;

    public void SendAdress()
    {
        if (string.IsNullOrEmpty(inputName.text) || string.IsNullOrEmpty(inputTEL.text) || string.IsNullOrEmpty(inputAddress.text))
        {
            AlertText.Instance.ShowTextAlert("提交失败! 地址信息不全!");
            return;
        }
        CompetitionProgress.Instance.SetUIState(1);
        rewardPanel.AdressCallBack();
        rewardPanel.ShowRewardPanel(true);
        // The name is only checked here and is not among the values sent.
        if (!LoginSdkMgr.loginMgr.IsYouke())
        {
            NetworkMgr.netMgr.SendRewardContent(LoginSdkMgr.loginMgr.info, inputTEL.text, inputAddress.text);
        }
    }
}
