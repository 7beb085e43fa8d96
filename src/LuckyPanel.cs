using UnityEngine;

/// <summary>
/// The lucky panel of the hub; Back closes it (UIBackState luckyPanel).
/// </summary>
public class LuckyPanel : MonoBehaviour
{
    public void ShowLuckypanel(bool show)
    {
        if (show)
        {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.luckyPanel;
        }
        gameObject.SetActive(show);
    }
}
