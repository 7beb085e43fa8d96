/*
 * Shows one achievement row and pays its reward. Set derives the target count from the info and
 * state, fills the progress bar and labels, and stores the coin amount, key and readiness that
 * GetReward later uses. Calling GetReward then reopens the achievement panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIAchievement : MonoBehaviour
{
    public Text RewardCoin;
    public Text Description;
    public Image icon;

    private int coin = 0;
    private string key;

    /// <summary>
    /// 是否可以领取奖励
    /// </summary>
    private bool canGetReward;

    public Image greyImg;
    public GameObject ActivationIcon;
    public Image ImageProgress;
    public Text TextProgress;
    //更新成就
    public void Set(AchievementInfromation Information, AchievementState state,bool needCheck=false)
    {
        int needCount;
        // With a positive addNum the target grows linearly: count 10, addNum 5 and Progress 2 give
        // 20. Otherwise it grows by 1 + 2 + … + Progress, so count 10 with Progress 3 gives 16.
        if (Information.addNum > 0)
        {
            needCount = Information.achivementCount + Information.addNum * state.Progress;
        }
        else
        {
            //举重
            needCount = Information.achivementCount;
            for (int i = 0; i < state.Progress; i++)
            {
                needCount += i + 1;
            }
        }

        //设置进度
        ImageProgress.fillAmount = state.eventCount / (float)needCount;
        TextProgress.text = state.eventCount.ToString() + " / " + needCount.ToString();
        RewardCoin.text = Information.RewardCoin.ToString();
        // Description is a format string whose {0} becomes the target count.
        Description.text = string.Format(Information.Description, needCount.ToString());
        icon.sprite = Information.Icon;
        bool ready = state.eventCount >= needCount;

        canGetReward = ready;
        coin = Information.RewardCoin;
        key = Information.Key;
        if (ready)
        {
            MagicDataMgr.instance.achievePanel.RefreshPoint(ready);
        }
        // With needCheck, RefreshPoint is also called when the row is not ready, passing false.
        if (needCheck)
        {
            MagicDataMgr.instance.achievePanel.RefreshPoint(ready);
        }
        ActivationIcon.SetActive(ready);
        if (ready)
        {
            greyImg.color = Color.white;
        }
        else
        {
            greyImg.color = Color.grey;
        }
        transform.localScale = Vector3.one;
    }


    public void GetReward()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AlertText.Instance.ShowTextAlert("需要网络连接!", 2);
            return;  //没有网络连接
        }

        // Only a row whose last Set found the target reached can pay out.
        if (!canGetReward)
        {
            return;
        }
        Debug.Log("得到金币"+coin);
        // The claim pays the tier's coins and passes the tier (AchievePanel reads Key + "_progress").
        MagicDataMgr.instance.AddCoin(coin);
        PlayerPrefs.SetInt(key + "_progress", PlayerPrefs.GetInt(key + "_progress", 0) + 1);
        MagicDataMgr.instance.achievePanel.ShowAcievepanel(true);
    }
}
