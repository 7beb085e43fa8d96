/*
 * Shows the player's profile header: name, point and coin totals from WUtil, and an avatar picked
 * from a sprite array. The chosen index is kept in PlayerPrefs under headUseIdx. Init refreshes
 * everything. ChangeHead updates both avatar images, saves the index and closes the picker that
 * OpenChangeHead opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadPanel : MonoBehaviour
{
    public Sprite[] touxiangSprs;
    public Image curHead,MainHead;
    public GameObject[] headObjs;
    public GameObject headParent;
    public Text nameTxt,pointTxt,coinText,myNoTxt;

    public void Init()
    {
        RefreshHeadPanel();
    }

    void RefreshHeadPanel()
    {
        string[] heads = MagicDataMgr.instance.wallPaperPanel.GetHeadData().Split(',');
        for(int i = 0; i < heads.Length; i++)
        {
            // A comma-separated entry turns on the matching head object only when it equals "2";
            // headObjs needs at least as many entries as the string has parts.
            headObjs[i].SetActive(heads[i].Equals("2"));
        }

        nameTxt.text = LoginSdkMgr.loginMgr.info.name;
        pointTxt.text = WUtil.GetPoint().ToString();
        coinText.text = WUtil.GetCoin().ToString();

        ChangeHead(PlayerPrefs.GetInt("headUseIdx", 0));
    }

    public void ShowHeadPanel(bool show)
    {
        MagicDataMgr.instance.ShowHeadPanel(show);
    }

    public void OpenChangeHead()
    {
        headParent.SetActive(true);
    }

    public void ChangeHead(int index)
    {
        curHead.sprite = touxiangSprs[index];
        MainHead.sprite = touxiangSprs[index];
        PlayerPrefs.SetInt("headUseIdx", index);
        headParent.SetActive(false);
    }
}
