/*
 * Fills a store entry's UI texts from its StoreCoinData once, in Start: coins and bonus are shown
 * as numbers and price as given.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gyro
{
    /// <summary>
    /// 关于金币商店项的信息存储
    /// </summary>
    public class CoinDataLoader : MonoBehaviour
    {
        public StoreCoinData data;

        [Header("UI")]
        public Text coinNumber;
        public Text bonusNumber;
        public Text priceText;

        void Start()
        {
            LoadData();
        }

        void LoadData()
        {
            // Without data nothing is written and the texts keep what they held; each text field
            // is optional and is skipped when unassigned.
            if (data == null)
            {
                Debug.LogError("The store data is null!");
                return;
            }

            if (coinNumber)
            {
                coinNumber.text = data.coins.ToString();
            }

            if (bonusNumber)
            {
                bonusNumber.text = data.bonus.ToString();
            }

            if (priceText)
            {
                priceText.text = data.price;
            }
        }
    }
}
