/*
 * Shows or hides the rule panel and, when opening, records which of two back states applies, so
 * one panel serves two entry points.
 */
using UnityEngine;

public class DetailRulePanel : MonoBehaviour
{

    public void ShowDetailRulePanel(bool show)
    {
        if (show)
        {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.DetailRulePanel1;
        }
        gameObject.SetActive(show);
    }


    public void ShowDetailRulePanelOther(bool show)
    {
        if (show)
        {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.DetailRulePanel2;
        }
        gameObject.SetActive(show);
    }
}
