/*
 * Opens and closes the shooting mini game panel. Showing it resets the shared toy manager and
 * starts a round through ShowObj; HidePanel ends the round and sets backState back to funpanel.
 */
using UnityEngine;

public class FunKaoYanLiPanel : MonoBehaviour {
    public GameObject funHideobj;
    public GameObject funKaoYanLiObj;
    public FunKaoYanLiMgr funKaoYanlmgr;
    
        public void ShowKaoYanLiPanel(bool show)
    {
        funHideobj.SetActive(!show);
        funKaoYanLiObj.SetActive(show);
        // backState is set to the game panel even when show is false.
        MagicDataMgr.instance.backState = UIBackState.MyUiState.funkaoyanliPanel;

        MagicDataMgr.instance.myToyMgr.toyMgr.Init();
        MagicDataMgr.instance.myToyMgr.ShowPaperState(0);
        MagicDataMgr.instance.myToyMgr.toyMgr.ShowHideModel(true);
        funKaoYanlmgr.ShowObj();
  
    }

    public void HidePanel()
    {
        funKaoYanlmgr.Hide();
        funKaoYanLiObj.SetActive(false);
        funHideobj.SetActive(true);
        MagicDataMgr.instance.backState = UIBackState.MyUiState.funpanel;
    }


}
