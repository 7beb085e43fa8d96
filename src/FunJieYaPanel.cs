using UnityEngine;

/// <summary>
/// Switches between the main fun view, the single spinner view and the toy list. backState is set
/// at each step so Back calls HidePanel at the right level.
/// </summary>
public class FunJieYaPanel : MonoBehaviour
{
    public GameObject funHideobj;
    public GameObject funJieYaObj;
    //指尖陀螺的model
    public GameObject jieModel;
    //修炼陀螺的model
    public GameObject otherMOdel;
    //修炼陀螺列表
    public FunJieYaAllToys funJieYaAllToys;

    public GameObject ligghtObj;

    public GameObject ChangeYaModel;

    private bool isAllToy;
    // Use this for initialization
    void Start()
    {
        // Models are built in Start, before any list tap calls ChangeModels.
        funJieYaAllToys.InitModels(); //修炼陀螺列表
    }

    /// <summary>
    /// 显示修炼陀螺的界面
    /// </summary>
    /// <param name="show"></param>
    public void ShowJieYaPanel(bool show)
    {
        // isTanChu is set and the spinner model shown for both values of show.
        SpinnerControl.isTanChu = true;

        funHideobj.SetActive(!show);
        funJieYaObj.SetActive(show);

        jieModel.SetActive(true);
        otherMOdel.SetActive(false);
        ligghtObj.SetActive(false);
        MagicDataMgr.instance.backState = UIBackState.MyUiState.funJiayePanel;

    }

    /// <summary>
    /// 返回调用
    /// </summary>
    public void HidePanel()
    {
        // Back from the list returns to the spinner view. Spinning is re-enabled after 0.5 s
        // through Invoke by method name, so renaming DelayCanSpin breaks it.
        if (isAllToy)
        {
            isAllToy = false;  //是否点击切换按钮显示修炼陀螺的列表

            ChangeYaModel.SetActive(false);
            jieModel.SetActive(true);
            MagicDataMgr.instance.backState = UIBackState.MyUiState.funJiayePanel;
            Invoke("DelayCanSpin",0.5f);
            
        }
        else
        {
            ligghtObj.SetActive(true);
            ChangeYaModel.SetActive(false);

            jieModel.SetActive(false);
            otherMOdel.SetActive(true);
            funJieYaObj.SetActive(false);
            funHideobj.SetActive(true);
            MagicDataMgr.instance.backState = UIBackState.MyUiState.funpanel;
        }

    }

    /// <summary>
    /// 延迟让陀螺可以旋转
    /// </summary>
    private void DelayCanSpin()
    {
        SpinnerControl.isTanChu = true;
        SpinnerControl.canSpin = true;
    }

    /// <summary>
    /// 再玩一次
    /// </summary>
    public void AgainSwipe()
    {
        ResetSpinner();
    }

    private void ResetSpinner()
    {
    }
    /// <summary>
    /// 切换到各种陀螺
    /// </summary>
    public void ChangeModel()
    {
        // The list opens only while the spinner is stopped, and spinning stays disabled while it
        // is shown.
        if (SpinnerControl.angularVelocity > 0)
        {
            MagicDataMgr.instance.ShowTipMsg("请等待陀螺停止转动");
            return;
        }

        MagicDataMgr.instance.backState = UIBackState.MyUiState.funjieyeAllToyPanel;
        isAllToy = true;
        SpinnerControl.canSpin = false;
        ChangeYaModel.SetActive(true);
        jieModel.SetActive(false);

    }

}
