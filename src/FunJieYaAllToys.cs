/*
 * Builds the spinner selection list and keeps each toy's state in PlayerPrefs under jieyaalltoys
 * as a comma-separated string with one digit per toy index. Start creates one list item per toy
 * image from that string, and InitModels creates one model per toy with only the in-use one
 * active. Taps, coin purchases and the unlock callback each rewrite the string, then refresh item
 * sprites through ChangeBtnState or ChangeCoinObj and models through ChangeModels. The item index,
 * model index, toyCoins index and string position all refer to the same toy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FunJieYaAllToys : MonoBehaviour
{
    public GameObject childPrefab;
    public Sprite[] toyImgs;
    public Sprite[] shiyongStateImgs;
    public Sprite[] curUseImgs;
    //每一排的父物体
    public Transform[] parenets;
    /// <summary>
    /// Coin price per toy index. The nonzero entries sit exactly where the default state string has
    /// 3; for example, index 2 costs 30 and index 19 costs 80.
    /// </summary>
    int[] toyCoins = { 0, 0, 30, 30, 30, 0, 0, 0,0,0,50,50,0,0,60,60,0,0,0,80,80,80, 0, 0, 0 };
    //各模型预制体
    public GameObject[] modelObjs;
    //当前生成模型父物体
    public Transform modelParent;

    //当前使用陀螺对应的Obj
    private Transform curObj;

    /// <summary>
    /// The toy the latest action applies to. FunJieYaCallBack and ChangeBtnState both act on this
    /// index.
    /// </summary>
    private int curtoyIdx;
    /// <summary>
    /// List items in creation order, so a toy index maps directly to its item.
    /// </summary>
    private List<GameObject> allToyList;

    //保存修炼陀螺的生成物体
    public List<GameObject> toyModels;

    public List<GameObject> toyEffects;
    private int effectIdx;
    // Use this for initialization
    void Start () {
        allToyList = new List<GameObject>();
        for (int i = 0; i < toyImgs.Length; i++)
        {
            // Items are dealt round-robin into three rows. For example, i = 4 gives 4 % 3 = 1, so
            // the item goes to parenets[1].
            GameObject go = Instantiate(childPrefab);
            //每一排对应3个
            if (i % 3 == 0)
            {
                go.transform.parent = parenets[0];
            }
            else if (i % 3 == 1)
            {
                go.transform.parent = parenets[1];
            }
            else if (i % 3 == 2)
            {
                go.transform.parent = parenets[2];
            }
           
            go.name = "child" + i;
            go.transform.Find("image").GetComponent<Image>().sprite = toyImgs[i];
            Image btnImg = go.transform.Find("Button").GetComponent<Image>();
            Transform coinObj = go.transform.Find("coin");
            Image bgImg = go.GetComponent<Image>();
            // The state string is re-read each pass, and it needs at least toyImgs.Length entries
            // or the indexing below throws.
            string[] allToysStr = GetJieYaToys().Split(',');
            int toyState = int.Parse(allToysStr[i]);
            

            // States 0 to 2 pick the button sprite directly; state 3 shows the coin price instead.
            if (toyState!=3)
            {
                btnImg.sprite = shiyongStateImgs[int.Parse(allToysStr[i])];
            }
           
            //已经被使用过
            if (toyState==2)
            {
                //将当前指尖陀螺设为2
                curtoyIdx = i;
                // curObj marks the in-use item so ChangeBtnState can reset it when another toy
                // takes over.
                curObj = go.transform;
                Debug.Log(curtoyIdx +" "+curObj);
            }


            //需要购买时隐藏按钮，显示金币
            btnImg.gameObject.SetActive(toyState!=3);
            coinObj.gameObject.SetActive(toyState==3);
         
            // Background sprite 1 marks the in-use toy, and 0 is used for every other state.
            bgImg.sprite = curUseImgs[allToysStr[i].Equals("2")?1:0];
            // Each listener gets its own copy of the index instead of the shared loop variable.
            int temp = i;
            go.GetComponent<Button>().onClick.AddListener(()=> {
                onBtnToy(temp);

            });

            //如果此陀螺没解锁
            if (toyState==3)
            {
                // Only unbought items get a price label and a purchase listener.
                coinObj.Find("Text").GetComponent<Text>().text = toyCoins[i].ToString();
                int tempCoin = i;
                coinObj.Find("btn").GetComponent<Button>().onClick.AddListener(()=> {
                    CoinBtnToy(tempCoin);
                });
            }

            allToyList.Add(go);

        }

    }
    /// <summary>
    /// 0代表此陀螺未解锁，1代表已解锁，2代表正在使用，3代表此陀螺需要购买
    /// </summary>
    /// <returns></returns>
    public string GetJieYaToys()
    {
        // With nothing saved yet, the default has toy 0 in use, the toys priced in toyCoins
        // needing purchase and the rest locked. Nothing is written until a state changes.
        if (PlayerPrefs.HasKey("jieyaalltoys"))
        {
            return PlayerPrefs.GetString("jieyaalltoys");
        }

        return "2,0,3,3,3,0,0,0,0,0,3,3,0,0,3,3,0,0,0,3,3,3,0,0,0";
    }
    /// <summary>
    /// 金币购买指尖陀螺
    /// </summary>
    /// <param name="index"></param>
    public void CoinBtnToy(int index)
    {
        Debug.Log(index+" "+ toyCoins[index]);
        // Without enough coins, the reward panel opens with WUtil.coinValue. Otherwise the confirm
        // panel calls ConfirmAddCoin with the index.
        if (WUtil.GetCoin()< toyCoins[index])
        {
            MagicDataMgr.instance.confimRewaPanel.ShowRewardPanel(WUtil.coinValue);
            return;
        }
        MagicDataMgr.instance.confirmJifenPanel.ShowRewardPanel(index,toyCoins[index],ConfirmAddCoin);

    }


    /// <summary>
    /// 兑换积分购买
    /// </summary>
    private void ConfirmAddCoin(int index)
    {
        string[] toyState = GetJieYaToys().Split(',');
        // Only a toy still at 3 is charged, so a repeated confirm cannot charge twice; an owned
        // toy is handled as a plain tap.
        if (toyState[index].Equals("3"))
        {
            // AddCoin receives the negated price; for index 10 that is -50.
            MagicDataMgr.instance.AddCoin(-toyCoins[index]);
            MagicDataMgr.instance.ShowTipMsg("已获得指尖陀螺");
            toyState[index] = "1";
            string state = string.Join(",", toyState);
            PlayerPrefs.SetString("jieyaalltoys", state);
            ChangeCoinObj(index);
        }
        else
        {
            onBtnToy(index);
        }
    }


    /// <summary>
    /// 兑换完积分后将积分物体变为使用物体
    /// </summary>
    /// <param name="index"></param>
    private void ChangeCoinObj(int index)
    {
        Image btnImg = allToyList[index].transform.Find("Button").GetComponent<Image>();
        GameObject coinObj = allToyList[index].transform.Find("coin").gameObject;
        Image bgImg = allToyList[index].GetComponent<Image>();

        // Shows the item as unlocked but not in use: button sprite 1 and background 0.
        btnImg.sprite = shiyongStateImgs[1];
        bgImg.sprite = curUseImgs[0];

        btnImg.gameObject.SetActive(true);
        coinObj.SetActive(false);
    }

    /// <summary>
    /// 点击列表中某个陀螺
    /// </summary>
    /// <param name="index">陀螺的索引</param>
    public  void onBtnToy(int index)
    {
        string[] toyState = GetJieYaToys().Split(',');

        // The index is kept here because FunJieYaCallBack unlocks whatever curtoyIdx holds when it
        // runs.
        if (toyState[index].Equals("0"))//没有解锁
        {
            curtoyIdx = index;
            //调视频播放
            MagicDataMgr.instance.isFunJieyaUnlock = true;
            MagicDataMgr.instance.SetAdCoin(0, false);
        }
        else if (toyState[index].Equals("1"))
        {
            string[] temp = GetJieYaToys().Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].Equals("2"))
                {
                    temp[i] = "1";
                }
            }
            temp[index] = "2";
            string state = string.Join(",", temp);
            PlayerPrefs.SetString("jieyaalltoys", state);
            curtoyIdx = index;
            // Sprites are updated before the model switch; both use the curtoyIdx set just above.
            ChangeBtnState(2);
            ChangeModels(curtoyIdx);
        }
      

    }

    /// <summary>
    /// 初始化修炼陀螺物体
    /// </summary>
    public void InitModels()
    {
        // Must run before ChangeModels, which indexes toyModels; FunJieYaPanel.Start calls it.
        toyModels = new List<GameObject>();
        int curIdx = 0;
        for (int i = 0; i < modelObjs.Length; i++)
        {
            GameObject go = Instantiate(modelObjs[i]);
            go.transform.parent = modelParent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;

            string[] toyState = GetJieYaToys().Split(',');
            // If no entry is 2, curIdx stays 0, and effect 0 is shown with every model hidden.
            if (toyState[i].Equals("2"))
            {
                curIdx = i;
            }
            go.SetActive(toyState[i].Equals("2"));  //只有当其为使用状态才显示
            toyModels.Add(go);
        }

        GetEffectIdx(curIdx);
        for (int i = 0; i < toyEffects.Count; i++)
        {
            toyEffects[i].SetActive(effectIdx == i);
        }

    }
    /// <summary>
    /// 切换不同的修炼陀螺
    /// </summary>
    /// <param name="modeIdx"></param>
    public void ChangeModels(int modeIdx)
    {

        // Requires toyModels to be ordered like the toy list, which InitModels guarantees by
        // adding models in modelObjs order.
        for (int i = 0; i < toyModels.Count; i++)
        {
            toyModels[i].SetActive(modeIdx == i);

          
        }

        GetEffectIdx(modeIdx);

        for (int i = 0; i < toyEffects.Count; i++)
        {
            toyEffects[i].SetActive(effectIdx == i);
        }
    }

    //获取不同陀螺对应的特效
    void GetEffectIdx(int i)
    {
        // Maps index ranges to effects: 0–2 to 0, 3–6 to 1, 7–9 to 2, 10–13 to 3, 14–16 to 4,
        // 17–20 to 5 and 21–24 to 6. For example, 15 maps to 4. An index of 25 or more leaves
        // effectIdx unchanged.
        if (i < 3)
        {
            effectIdx = 0;
        }
        else if (i < 7)
        {
            effectIdx = 1;
        }
        else if (i < 10)
        {
            effectIdx = 2;
        }
        else if (i < 14)
        {
            effectIdx = 3;
        }
        else if (i < 17)
        {
            effectIdx = 4;
        }
        else if (i < 21)
        {
            effectIdx = 5;
        }
        else if (i < 25)
        {
            effectIdx = 6;
        }
    }
    /// <summary>
    /// 解锁修炼陀螺
    /// </summary>
    public void FunJieYaCallBack()
    {
        string[] toyState = GetJieYaToys().Split(',');
        // Writes 1 at curtoyIdx regardless of its current state, then redraws that item as
        // unlocked.
        toyState[curtoyIdx] = "1";
        string state = string.Join(",", toyState);

        PlayerPrefs.SetString("jieyaalltoys", state);
        MagicDataMgr.instance.ShowTipMsg("指尖陀螺已解锁");
        ChangeBtnState(1); //将列表中的状态操作
    }


    /// <summary>
    /// 改变解锁陀螺按钮的状态
    /// 给1：1将当前使用的按钮设为已解锁物体，2：将要换成的物体设置为使用.
    ///
    /// </summary>
    /// <param name="state"></param>
    private void ChangeBtnState(int state)
    {
        // For state 2, the previous in-use item in curObj is reset to unlocked sprites before
        // curObj moves to curtoyIdx. This relies on curObj having been set.
        if (state != 1)
        {
            Image btnImg = curObj.Find("Button").GetComponent<Image>();
            Image bgImg = curObj.GetComponent<Image>();

            btnImg.sprite = shiyongStateImgs[1];
            bgImg.sprite = curUseImgs[0];
        }

        Image curbtnImg = allToyList[curtoyIdx].transform.Find("Button").GetComponent<Image>();
        Image curbgImg = allToyList[curtoyIdx].GetComponent<Image>();
        if (state == 1)
        {
            curbtnImg.sprite = shiyongStateImgs[1];
            curbgImg.sprite = curUseImgs[0];
        }
        else
        {
            curbtnImg.sprite = shiyongStateImgs[2];
            curbgImg.sprite = curUseImgs[1];

            curObj = allToyList[curtoyIdx].transform;
        }
        

    }

}
