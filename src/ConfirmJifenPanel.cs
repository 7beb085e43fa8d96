using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks before spending coins on an item: the confirm button calls back with the item's index.
/// </summary>
public class ConfirmJifenPanel : MonoBehaviour
{
    public Text coinText;
    int index;
    Action<int> onConfirm;

    public void ShowRewardPanel(int index, int coin, Action<int> onConfirm)
    {
        this.index = index;
        this.onConfirm = onConfirm;
        coinText.text = coin.ToString();
        gameObject.SetActive(true);
    }

    public void Confirm()
    {
        gameObject.SetActive(false);
        Action<int> call = onConfirm;
        onConfirm = null;
        if (call != null)
        {
            call(index);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        onConfirm = null;
    }
}
