/*
 * Runs the spin-speed mini game and its entry panel. ShowHidePanel swaps this panel with the main
 * and top UI, and ShowSpeedPanel swaps the map view for the game view while recording the
 * backState the Escape handler reads. A round goes StartEnterGame, CountDown, then ShowFirstModel,
 * which readies the ShakePhone component; AgainShowModel ends it, saves the best score and prices
 * the reward, and GetAddCoin pays it and returns to the start screen. Stamina is stored through
 * WUtil and mirrored in tiLitext.
 */
using DG.DemiLib;
using DG.Tweening;
using Lean.Touch;
using LitJson;
using NewResourceSolution;
using Newtonsoft.Json;
using QFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SPeedGunPanel : MonoBehaviour
{
    public Text tiLitext;
    bool isUnlock;

    public ShakePhone phoneMgr;
    public GameObject mainUIObj;
    public GameObject topUiObj;
    public GameObject mainObj;
    public GameObject speedObj;
    public GameObject lockObk;
    public Image dituImg;//地图
    public GameObject toyHideObj;
    public GameObject speedModelObj;
    public Text countTxt;
    public GameObject daojiShiObj;
    public GameObject kaishiObj;
    public GameObject showAgainObj;
    public Text zhanjiValue;
    public Text curZhanjiValue;
    public Animator camAnim;
    public GameObject tipObj;
    public GameObject xinshouObj;
    public GameObject otherObj;
    public Animator tiliAnim;
    int allTime = 3;
    float coin = 15;//奖励的金币数
    /// <summary>
    /// Counts payouts made while ads are open; its parity picks the payout path in GetAddCoin.
    /// </summary>
    int countCoin = 0;
    public Text coinValue;
    private void Start()
    {
        tiLitext.text= WUtil.GetStrength().ToString();
    }
    public void ShowHideLockObj()
    {
        //设置解锁
        isUnlock = WUtil.GetMovideUnlock();
        lockObk.SetActive(!isUnlock);

    }
    public void ShowHidePanel(bool show)
    {
        if (show)
        {
            ShowHideLockObj();

        }
        gameObject.SetActive(show);
        mainUIObj.SetActive(!show);
        topUiObj.SetActive(!show);
    }
    public void BackMyPanel()
    {
        // Mirrors UIBackState: from the game view it returns to the entry panel, and from the
        // entry panel it closes this panel.
        if (MagicDataMgr.instance.backState == UIBackState.MyUiState.funpanel)
        {
            ShowHidePanel(false);
        }
        else if (MagicDataMgr.instance.backState == UIBackState.MyUiState.funspeedPanel)
        {
            ShowSpeedPanel(false);
        }
    }

    public void AddStrength()
    {
    }
    public void SetTiLi(float mtili)
    {

        // Adds mtili to the stored strength, so a negative value spends it, then shows the new
        // total.
        WUtil.SetStrength(WUtil.GetStrength()+mtili);
        tiLitext.text = WUtil.GetStrength().ToString();
       
    }

    IEnumerator CountDown()
    {
        xinshouObj.SetActive(false);
        daojiShiObj.SetActive(true);
        kaishiObj.SetActive(false);
        allTime = 3;
        // Shows 3, 2, 1 and 0 for one second each; when the count drops to -1 the round starts,
        // about four seconds after the call.
        while (allTime >=0)
        {
            Debug.Log("count dow" +allTime);
            countTxt.text = allTime.ToString();
            yield return new WaitForSeconds(1);
            allTime -= 1;
            if (allTime < 0)
            {
                daojiShiObj.SetActive(false);
                otherObj.SetActive(true);
                ShowFirstModel();
            }
        }
    }

    public void ShowSpeedPanel(bool show)
    {
        if (show)
        {
            // The state set in either branch tells UIBackState and BackMyPanel which level to
            // close next.
            MagicDataMgr.instance.backState = UIBackState.MyUiState.funspeedPanel;          
            toyHideObj.SetActive(!show);
            zhanjiValue.text = WUtil.GetMyScore().ToString();
            ShowStartObj();
        }
        else {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.funpanel;
        }
        speedModelObj.SetActive(show);
        dituImg.enabled = !show;
        mainObj.SetActive(!show);
        speedObj.SetActive(show);
    }

    private void ShowStartObj()
    {
        kaishiObj.SetActive(true);
        xinshouObj.SetActive(false);
        daojiShiObj.SetActive(false);
        otherObj.SetActive(false);
    }
    public void StartEnterGame()
    {
        // When WUtil.GetFirstSpeed is false, the guide object is shown instead of a round and
        // WUtil.SetFirstSpeed is called; otherwise the camera animation and countdown start.
        if (WUtil.GetFirstSpeed())
        {
            
            camAnim.Play("SpeedCamera1", 0, 0);
            StartCoroutine(CountDown());
        }
        else
        {
            kaishiObj.SetActive(false);
            xinshouObj.SetActive(true);
            daojiShiObj.SetActive(false);           
            otherObj.SetActive(false);
            WUtil.SetFirstSpeed();
        }
    }

    public void ShowFirstModel()
    {
        ShowHideTip(true);
        // Clears phoneMgr.maxCount and sets firstSpeed before AgainShowModel later reads the
        // round's result.
        phoneMgr.maxCount = 0;
        phoneMgr.firstSpeed = true;
        showAgainObj.SetActive(false);
    }
    /// <summary>
    /// 防止其他按钮干扰，使用中间的变量
    /// </summary>
    public void GetAddCoin(bool isAd)
    {
        if (isAd)
        {
            MagicDataMgr.instance.SetAdCoin(coin * 2, false);
        }
        else if (MagicDataMgr.instance.isAdOpen) {
            // Alternates while ads are open: even counts pay through SetAdCoin with true, odd
            // counts add coins directly, so payouts 0 and 2 use SetAdCoin.
            if (countCoin % 2 == 0)
            {
                MagicDataMgr.instance.SetAdCoin(coin, true);
            }
            else
                MagicDataMgr.instance.AddCoin(coin);
            countCoin++;
        }
        else
            MagicDataMgr.instance.AddCoin(coin);
        showAgainObj.SetActive(false);
        ShowSpeedPanel(true);
    }
    public void ShowHideTip(bool show)
    {
        tipObj.SetActive(show);
    }
    public void AgainShowModel()
    {
        //动画结算
        Debug.Log("AgainShowModel...");
        if (phoneMgr.maxCount > WUtil.GetMyScore())
        {
            WUtil.SetMyScore(phoneMgr.maxCount);
            zhanjiValue.text = WUtil.GetMyScore().ToString();
        }
        // The reward scales linearly up to 15 coins at a max count of 5000, is capped there, then
        // rounded up: 1234 gives 3.70, so 4 coins, and 0 gives 0.
        float exactCoin = Mathf.Min(15, 15 * (phoneMgr.maxCount / 5000f));
        coin = Mathf.CeilToInt(exactCoin);
        Debug.Log("coin is " + coin);
        coinValue.text = coin.ToString();
        curZhanjiValue.text = phoneMgr.maxCount.ToString();
        ShowHideTip(false);
        camAnim.Play("SpeedCamera", 0, 0);
        phoneMgr.firstSpeed = false;
        // All ShakePhone counters are cleared so the next round starts from zero.
        phoneMgr.isStartt = false;
        phoneMgr.allTime = 0;
        phoneMgr.maxCount = 0;
        phoneMgr.count = 0;
        phoneMgr.cishuText.text = "当前转速:0";
        // Invoke finds the method by name, so renaming DelayShowAgainObj stops this one-second
        // delay from running.
        Invoke("DelayShowAgainObj", 1);
    }
    private void DelayShowAgainObj()
    {
        showAgainObj.SetActive(true);
    }
    public void PlayMovie()
    {
        isUnlock = WUtil.GetMovideUnlock();
        if (isUnlock)
        {
            WUtil.playMovieBack = true;
            UnityEngine.SceneManagement.SceneManager.LoadScene("MovieScene");
        }
        else
        {
            // When locked, the isAdPlayMovieUnlock flag is set before SetAdCoin is called with 50.
            MagicDataMgr.instance.isAdPlayMovieUnlock = true;
            MagicDataMgr.instance.SetAdCoin(50, false);
        }
    }
}
