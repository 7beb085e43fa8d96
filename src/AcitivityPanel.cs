/*
 * Controls the activity screen, which has a main view and a rank view, by toggling rankObj and
 * mainObj and recording each screen in MagicDataMgr.backState for back navigation.
 * ShowAcitivityPanel opens the screen, or opens the toy shop instead when the activity is closed.
 * Closing from the rank view returns to the main view first, which isRank tracks. ShowRankList
 * rebuilds the rows from RankUserInfos, and the other Show and Set methods fill in winner and
 * player details.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AcitivityPanel : MonoBehaviour {

    public Transform parent;
    public GameObject childPrefab;
    public List<RankInfo> RankUserInfos;
    public GameObject rankObj;
    public GameObject mainObj;
    public GameObject weidengluObj;
    public Text myPointText;
    public Text myRankText;
    public Text myNameText;
    public RawImage[] rawImgs;//获胜人图
    public Text winnerText;
    private bool isRank;//是否为排名页面

    //展示获奖人
    public void ShowWinnerInfo(string name,string product)
    {
        winnerText.text = "恭喜" + name + "获得" + product;
    }

    //展示获奖人头像
    public void ShowWinImg(Texture texture)
    {
        // Every winner image gets the same texture.
        for (int i = 0; i < rawImgs.Length; i++)
        {
            rawImgs[i].texture = texture;
        }
           
    }
    //当前用户排名
    public void SetMyRank(string rank)
    {
        myRankText.text = rank;
        // The name label keeps its previous text when there is no login info.
        if (LoginSdkMgr.loginMgr.info!=null)
        {
            myNameText.text = LoginSdkMgr.loginMgr.info.name;
        }
      
    }

    private void Start()
    {
        LoginSdkMgr.loginMgr.IsYouke();
    }

    public void ShowRankList()
    {
        // Destroy takes effect at the end of the frame, so old rows are gone before the new ones
        // are drawn.
        foreach (Transform row in parent)
        {
            Destroy(row.gameObject);
        }
        for (int i = 0; i < RankUserInfos.Count; i++)
        {
            GameObject go = Instantiate(childPrefab, Vector3.zero, Quaternion.identity);
            RankInfoItem rankIns = go.GetComponent<RankInfoItem>();
            // SetParent keeps world position by default, so the parent's layout must place the
            // rows.
            go.transform.SetParent(parent);
            rankIns.Init(RankUserInfos[i]);
        }
    }

    public void ShowAcitivityPanel(bool show)
    {
        // When the activity is closed, this branch runs for both show and hide and opens the toy
        // shop instead.
        if (!MagicDataMgr.instance.isActivityOpen)
        {
            MagicDataMgr.instance.ShowHideToyShopPanel(true);
            return;
        }
        if (show)
        {
            // The not-logged-in overlay follows IsYouke each time the panel opens.
            weidengluObj.SetActive(LoginSdkMgr.loginMgr.IsYouke());
            ShowRankInfo(false);
            gameObject.SetActive(show);
            MagicDataMgr.instance.backState = UIBackState.MyUiState.AcitivityPanel;
        }
        else
        {
            //从排名页返回活动主页
            if (isRank)
            {
                ShowRankInfo(false);
            }
            else
            {
                gameObject.SetActive(false);
            }
            
        }
    }

   public void ShowRankInfo(bool show)
    {
        if (show)
        {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.RankPanel;
        }
        // isRank decides what the next back press in ShowAcitivityPanel(false) does.
        isRank = show;
        myPointText.text = WUtil.GetPoint().ToString();
        rankObj.SetActive(show);
        mainObj.SetActive(!show);
    }

    /// <summary>
    /// Unlike ShowRankInfo, this changes neither isRank nor backState.
    /// </summary>
    public void ShowMyRank(bool show)
    {
        rankObj.SetActive(show);
        mainObj.SetActive(!show);
    }
}
