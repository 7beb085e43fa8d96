/*
 * Holds one leaderboard entry as a component. RankInfoItem.Init renders a row's name and score and
 * styles it by rank.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 排名信息
/// </summary>
public class RankInfo : MonoBehaviour
{
    //排名
    public int RankNo;
    //名字
    public string RankName;
    //分数
    public int RankPoint;
    //头像索引
    public int RankHeadIdx;
}

/// <summary>
/// 子项预制体对应的RankInfo
/// </summary>
public class RankInfoItem:MonoBehaviour
{
    //名字
    public Text nameTxt;
    //排名text
    public Text rankTxt;
    //排名图片
    public Image rankImg;
    //头像
    public Image headImg;
    //分数
    public Text pointTxt;

    public Image PointImg;
    //总背景图
    public Image diImg;
    public Sprite[] rankSps;
    public Sprite[] pointDiSps;
    public Sprite[] diSps;

    public GameObject crown;
    //初始化用户的排名信息
    public void Init(RankInfo rankInfo)
    {
        // Ranks 1–3 show a medal sprite instead of the number and use the first score and
        // background sprites; RankNo 2 picks rankSps[1]. RankNo must be at least 1 here.
        if (rankInfo.RankNo<4)
        {
            rankTxt.gameObject.SetActive(false);
            rankImg.sprite = rankSps[rankInfo.RankNo - 1];
            PointImg.sprite = pointDiSps[0];
            diImg.sprite = diSps[0];

        }
        else
        {
            // Ranks of 4 and above show the number as text and use the second sprite set.
            rankImg.gameObject.SetActive(false);
            rankTxt.text = rankInfo.RankNo.ToString();
            PointImg.sprite = pointDiSps[1];
            diImg.sprite = diSps[1];
        }
        nameTxt.text = rankInfo.RankName;
        pointTxt.text = rankInfo.RankPoint.ToString();
        
    }
}
