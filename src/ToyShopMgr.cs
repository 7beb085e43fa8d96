/*
 * Opens external shop links and toggles the shop panel; showing it sets backState to shopState, so
 * Escape returns to myToyState.
 */
using DG.Tweening;
using Lean.Touch;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ToyShopMgr : MonoBehaviour
{
    public void OpenTaoBaoUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void ShowHidePanel(bool show)
    {
        if (show)
        {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.shopState;
        }
        gameObject.SetActive(show);
    }
}
