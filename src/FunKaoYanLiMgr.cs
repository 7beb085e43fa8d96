/*
 * Runs rounds of a shooting mini game. ShowObj starts a round: it swaps the desk and spinner
 * objects for the game model, reinitializes the slider, places the target from the slider's random
 * index and picks two different materials. Fire hands the slider's result to the animation
 * manager. SuccessGame and FailAgainGame pass a coin amount to SetAdCoin, then restart through
 * ResetAll, which hides and shows again.
 */
using System;
using UnityEngine;

public class FunKaoYanLiMgr : MonoBehaviour {
    public Test_Slider guangSliderMgr;
    public TestKaoyanli kaoYanLiAnimMgr;
    public Material[] toyModels;
    public SkinnedMeshRenderer curToyMaterila1, curToyMaterila2;
    public GameObject modelObj;
    public GameObject myTuoluoObj;
    public GameObject myDeskObj;

    public static bool isPingPong = true;
    
    public void Fire()
    {
        Debug.Log(guangSliderMgr.isFire+" "+ guangSliderMgr.random);
        // Both values are read at the moment of firing, so they reflect the slider's current
        // state.
        kaoYanLiAnimMgr.StartShoot(guangSliderMgr.isFire,guangSliderMgr.random);
    }

    public void SuccessGame(bool isAd)
    {
        // An ad-backed success passes 40 with false, and a plain success passes 20.
        if (isAd)
        {
            MagicDataMgr.instance.SetAdCoin(40, false);
        }
        else
        {
            MagicDataMgr.instance.SetAdCoin(20);
        }

        ResetAll();
    }

    public void FailAgainGame()
    {
        MagicDataMgr.instance.SetAdCoin(0);
        ResetAll();
    }

    private void ResetAll()
    {
        Hide();

        ShowObj();
    }

    public void ShowObj()
    {
        myTuoluoObj.SetActive(false);
        myDeskObj.SetActive(false);
        modelObj.SetActive(true);

         // Init must run before the target is placed, because InitTouLuo2Pos reads
         // guangSliderMgr.random.
         guangSliderMgr.Init();
        InitTouLuo2Pos(guangSliderMgr.random);
        kaoYanLiAnimMgr.gameObject.SetActive(true);
        // Range with int bounds excludes the maximum, giving 0 to 14, so toyModels needs 15
        // materials. A match is mirrored to 14 - idx1; 7, which maps to itself, takes 8.
        int idx1 = UnityEngine.Random.Range(0, 15);
        int idx2 = UnityEngine.Random.Range(0, 15);

        if (idx1 == idx2)
        {
            // For example, if both rolls are 3, idx2 becomes 11.
            idx2 = idx1 == 7 ? 8 : 14 - idx1;
        }


        curToyMaterila1.material = toyModels[idx1];
        curToyMaterila2.material = toyModels[idx2];


    }

    /// <summary>
    /// 当有剩余靶子进行初始化位置
    /// </summary>
    /// <param name="random"></param>
    private void InitTouLuo2Pos(int random)
    {
        // random must be a valid index into targetPoss. The tilt is always -14.5 degrees on z.
        kaoYanLiAnimMgr.target.transform.localPosition = kaoYanLiAnimMgr.targetPoss[random];
        kaoYanLiAnimMgr.target.transform.localEulerAngles = new Vector3(0, 0, -14.5f);
    }

    public void Hide()
    {
        myDeskObj.SetActive(true);
        modelObj.SetActive(false);
        myTuoluoObj.SetActive(true);
        kaoYanLiAnimMgr.Hide();
    }
}
