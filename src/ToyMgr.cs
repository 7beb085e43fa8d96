/*
 * Drives the toy room's 3D display and the buying and equipping of three item kinds: toy
 * materials, launchers and desks. Each entry method checks ownership through toyBtnState; a locked
 * item other than index 0 costs 100 coins times its index and is bought through the confirm panel,
 * whose callback charges the coins and marks the item owned, while owned items are equipped at
 * once. Choices persist in PlayerPrefs under toyui, modelRunIdx, fasheqiui and deskui. Equipping a
 * toy plays a timed launch sequence through Invoke, and the firing flag blocks overlapping
 * launches until ResetAll.
 */
using DG.Tweening;
using Lean.Touch;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ToyMgr : MonoBehaviour
{
    public Material[] toyModels;//陀螺模型
    public SkinnedMeshRenderer curToyMaterila;
    public GameObject[] fasheqiModels;
    public GameObject[] deskModels;//桌子下的模型
    public Animator showFireAnim;
    /// <summary>
    /// -1 means no toy has been chosen yet; Init and ShowCurToyModel then leave the toy untouched.
    /// </summary>
    int modelIdx = 0;//陀螺材质的index
    public ToyBtnState toyBtnState;
    public GameObject showGunObjs;
    public GameObject firGunObjs;//发射器
    public GameObject[] showRotateGunObjs;
    public string[] toyNames;
    public string[] gunNames;
    public string[] deskNames;
    int costCoin = 100;

    Vector3 originPos;
    public GameObject allModel;

    public GameObject fireEffect1;
    public GameObject fireEffect2;
    public Animator fireAnim;
    bool firing = false;//true是正在发射动画，防止重复播放
    public SkinnedMeshRenderer animMAterial;

    public GameObject faguangEffect;
    public GameObject deskEffect;
    public void Init()
    {
        modelIdx = PlayerPrefs.GetInt("modelRunIdx", -1);
        toyBtnState.Init();
        // Captured once so ShowCurToyModel can restore this position each time the toy is shown.
        originPos = curToyMaterila.transform.parent.localPosition;
        if (modelIdx != -1)
        {
            curToyMaterila.material = toyModels[modelIdx];
        }
    }

    public void ShowHideModel(bool show)
    {
        allModel.SetActive(show);
        ShowCurToyModel(show);
        showCurDeskModel();
    }
    public void ShowCurToyModel(bool show)
    {
        if (modelIdx != -1)
        {
            if (show)
            {
                curToyMaterila.transform.parent.localPosition = originPos;
            }
            curToyMaterila.transform.parent.gameObject.SetActive(show);
        }
    }

    private void showCurDeskModel()
    {
        for (int i = 0; i < deskModels.Length; i++)
        {
            deskModels[i].SetActive(PlayerPrefs.GetInt("deskui", 0) == i);
        }
    }

    public void showCurGunModel(bool show,bool fire=false)
    {
        for (int i = 0; i < fasheqiModels.Length; i++)
        {
            // Indexes showRotateGunObjs with the fasheqiModels count, so both arrays need the same
            // length.
            showRotateGunObjs[i].SetActive((PlayerPrefs.GetInt("fasheqiui", 0) == i));
        }
        showGunObjs.SetActive(show);     
        ShowCurToyModel(!show);
    }
    public void ShowHideFireGun(bool fire)
    {
        for (int i = 0; i < fasheqiModels.Length; i++)
        {
            // fire false hides every launcher; fire true shows only the one saved under fasheqiui.
            if (fire)
            {
                fasheqiModels[i].SetActive(PlayerPrefs.GetInt("fasheqiui", 0) == i);
            }
            else
            {
                fasheqiModels[i].SetActive(false);
            }
        }
    }

    public void EnimintToyModel(int index)
    {
        // Ownership is the string "1" in the toyBtnState data; index 0 skips the price check and
        // is equipped even when it is not marked owned.
        if (toyBtnState.GetToyData()[index] != "1")
        {
            if (index != 0)
            {
                // The price grows with the index, so item 3 needs 300 coins; with fewer coins,
                // confimRewaPanel is shown with WUtil.coinValue instead.
                if (WUtil.GetCoin() < costCoin * index)
                {
                    MagicDataMgr.instance.confimRewaPanel.ShowRewardPanel(WUtil.coinValue,1);
                }
                else
                {
                    // ConfirmJifenToy is passed as the callback; it charges the coins and marks
                    // the toy owned but does not equip it.
                    MagicDataMgr.instance.confirmJifenPanel.ShowRewardPanel(index, costCoin * index, ConfirmJifenToy);
                }
                return;
            }
        }
        UseToy(index);
    }
    void ConfirmJifenToy(int index)
    {
        // The price is charged by passing a negative amount to AddCoin.
        MagicDataMgr.instance.AddCoin(-costCoin * index);
        MagicDataMgr.instance.ShowTipMsg("恭喜，你获得了" + toyNames[index]);
        toyBtnState.SetToyUIstate(index);
    }
    private void UseToy(int index)
    {
        // Selecting the toy already stored or clicking during a launch only shows a tip.
        if (PlayerPrefs.GetInt("toyui", -1) != index && !firing)
        {
            MagicDataMgr.instance.PlayOneSound(0);
            firing = true;
            ShowHideFireGun(true);
            ShowCurToyModel(false);
            PlayerPrefs.SetInt("toyui", index);
            // Both keys get the index: toyui guards against re-equipping, and modelRunIdx is what
            // Init restores.
            PlayerPrefs.SetInt("modelRunIdx", index);
            toyBtnState.SetToyUIstate(index);
            modelIdx = index;
            fasheqiModels[PlayerPrefs.GetInt("fasheqiui", 0)].GetComponent<Animator>().Play("Take 001", 0, 0);
            DelayFire();
        }
        else
        {
            MagicDataMgr.instance.ShowTipMsg("正在发射中.");
        }
    }

    void DelayFire()
    {
        // Timing from this call: effect one at 1 s, effect two at 1.5 s with the launcher hidden,
        // the toy shown and spun at 1.6 s, and firing cleared at 2.5 s.
        animMAterial.material =toyModels[modelIdx];
        curToyMaterila.material = toyModels[modelIdx];
        faguangEffect.SetActive(false);
        fireAnim.gameObject.SetActive(true);
        Invoke("FireEffect1",1);
        Invoke("FireEffect2", 1.5f);
        Invoke("RotateToy", 1.6f);
        Invoke("ResetAll",2.5f);

    }
    private void RotateToy()
    {
        fireAnim.gameObject.SetActive(false); 
        ShowCurToyModel(true);
        showFireAnim.Play("a1",0,0);
    }

    void FireEffect1()
    {
        fireEffect1.SetActive(true);
    }

    void FireEffect2()
    {
        fireEffect2.SetActive(true);
        ShowHideFireGun(false);
    }

    void ResetAll()
    {
        fireEffect1.SetActive(false);
        fireEffect2.SetActive(false);
        faguangEffect.SetActive(true);
        // Clearing firing here is what lets UseToy start another launch.
        firing = false;
    }
    private void HideGun()
    {
        showCurGunModel( false,false);
    }

    public void ChangeDeskModel(int index)
    {
        if (toyBtnState.GetDeskData()[index] != "1")
        {
            if (index != 0)
            {
                if (WUtil.GetCoin() < costCoin * index)
                {
                    MagicDataMgr.instance.confimRewaPanel.ShowRewardPanel(WUtil.coinValue, 1);
                }
                else
                {
                    MagicDataMgr.instance.confirmJifenPanel.ShowRewardPanel(index, costCoin * index, ConfirmJifenDesk);
                }
                return;
            }
        }

        UseDesk(index);
    }
    void ConfirmJifenDesk(int index)
    {
        MagicDataMgr.instance.AddCoin(-costCoin * index);
        MagicDataMgr.instance.ShowTipMsg("恭喜，你获得了" + deskNames[index]);
        toyBtnState.SetToyDeskstate(index);
    }
    private void UseDesk(int index)
    {
        // Desks are equipped without the firing guard, and the desk effect shows for one second.
        PlayerPrefs.SetInt("deskui", index);
        showCurDeskModel();
        deskEffect.SetActive(true);
        Invoke("HideDeskEffect", 1f);
        toyBtnState.SetToyDeskstate(index);
    }

    private void HideDeskEffect()
    {
        deskEffect.SetActive(false);
    }

    public void ChangeGunModel(int index)
    {
        if (toyBtnState.GetGUnData()[index] != "1")
        {
            if (index != 0)
            {
                if (WUtil.GetCoin() < costCoin * index)
                {
                    MagicDataMgr.instance.confimRewaPanel.ShowRewardPanel(WUtil.coinValue, 1);
                }
                else
                {

                    MagicDataMgr.instance.confirmJifenPanel.ShowRewardPanel(index, costCoin * index, ConfirmJifenGun);
                }
                return;
            }
        }
        UseGun(index);
    }

    private void ConfirmJifenGun(int index)
    {
        MagicDataMgr.instance.AddCoin(-costCoin * index);
        MagicDataMgr.instance.ShowTipMsg("恭喜，你获得了" + gunNames[index]);
        toyBtnState.SetToyGunstate(index);
    }

    private void UseGun(int index)
    {
        MagicDataMgr.instance.PlayOneSound(0);
        PlayerPrefs.SetInt("fasheqiui", index);
        // Shows the launcher display and hides the toy through showCurGunModel.
        showCurGunModel(true,false);
        toyBtnState.SetToyGunstate(index);
    }

  
}
