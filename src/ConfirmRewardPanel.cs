using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a coin amount: type 0 says the coins were received, type 1 offers them for a rewarded video
/// (the player was short of coins).
/// </summary>
public class ConfirmRewardPanel : MonoBehaviour
{
    public Text coinText;
    public GameObject receivedObj;
    public GameObject adObj;
    int coin;

    /// <summary>
    /// Without a type the coins are offered for an ad, as when a purchase lacks coins.
    /// </summary>
    public void ShowRewardPanel(int coin, int type = 1)
    {
        this.coin = coin;
        coinText.text = coin.ToString();
        receivedObj.SetActive(type == 0);
        adObj.SetActive(type != 0);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The ad button: plays a rewarded video that pays the offered coins.
    /// </summary>
    public void GetAdCoin()
    {
        gameObject.SetActive(false);
        MagicDataMgr.instance.SetAdCoin(coin, false);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
