/*
 * Manages the mail panel that reports the player's last-week rank. SetMyRank sorts the rank into
 * reward, rank or no-rank mail and fills the rank texts. ShowMailPanel and ShowMailContent switch
 * between the list and the detail view. A red dot marks unread mail, but only for signed-in
 * players who have not yet set the readmail flag in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailPanel : MonoBehaviour
{
    public GameObject noMailObj, mailObj,detailParent;
    public GameObject[] typeObjs, contentObjs;
    private bool haveMail = false;

    public Text rankDetail,otherRankText;
    public GameObject otherRankImg;

    /// <summary>
    /// The enum order is used as an index into typeObjs and contentObjs, so both arrays must follow
    /// the order noRank, rank, reward.
    /// </summary>
    enum MailType
    {
        noRank,
        rank,
        reward
    }

    MailType mailRankType = MailType.noRank;

    int rankNo = 0;

    public GameObject redPoint;

    void Start()
    {
        CheckPoint();
    }

    public void SetMyRank(int rank)
    {
        rankNo = rank;
        // Example: rank 1 gives reward mail with the other-rank image hidden; 57 gives rank mail
        // showing 57; 150 gives noRank and otherRankText reads 100+.
        if (rankNo == 1)
        {
            mailRankType = MailType.reward;
        }
        else if (rankNo <= 100)
        {
            rankDetail.text = rank.ToString();
            mailRankType = MailType.rank;
        }
        else
        {
            mailRankType = MailType.noRank;
        }
        haveMail = true;

        if (rankNo <= 100)
        {
            otherRankText.text = (rankNo).ToString();
        }
        else
        {
            otherRankText.text = "100+";
        }
            otherRankImg.SetActive(!(rankNo == 1));
    }

    public void CheckPoint()
    {
        bool show = false;
        if (LoginSdkMgr.loginMgr.IsYouke())
        {
            show = false;
        }
        else if (PlayerPrefs.GetInt("readmail", 0) == 1)
        {
            show = false;
        }
        else
        {
            show = true;
        }

        // The dot shows only when the player is signed in and readmail is not 1.
        redPoint.SetActive(show);
    }

    public void ReadMail()
    {
        PlayerPrefs.SetInt("readmail", 1);
        CheckPoint();
    }

    public int GetMyRank()
    {
        return rankNo;
    }

    public void ShowMailPanel(bool show)
    {
        if (show)
        {
            // Guests always see the empty-mail view, even if SetMyRank ran earlier.
            if (LoginSdkMgr.loginMgr.IsYouke())
            {
                haveMail = false;
            }

            ShowMailContent(false);

            MagicDataMgr.instance.backState = UIBackState.MyUiState.mailPanel;
        }

        noMailObj.SetActive(!haveMail);
        mailObj.SetActive(haveMail);
        gameObject.SetActive(show);
    }

    public void ShowMailContent(bool show)
    {
        // The list and the detail view are exclusive; only the type and content objects at the
        // current mail type's index are shown.
        mailObj.SetActive(!show);
        detailParent.SetActive(show);
        for (int i = 0; i < typeObjs.Length; i++)
        {
            typeObjs[i].SetActive(i == (int)mailRankType);
            contentObjs[i].SetActive(i == (int)mailRankType);
        }
    }


}
