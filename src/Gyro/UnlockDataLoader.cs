/*
 * Sets a store unlock item's UI: an unlocked item shows the unlocked text and no price, and a
 * locked one shows the price from data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gyro
{
    /// <summary>
    /// 关于解锁商店项的信息存储
    /// </summary>
    public class UnlockDataLoader : MonoBehaviour
    {
        public StoreUnlockData data;

        [Header("UI")]
        public Text price;
        public Button unlockButton;
        public Sprite unlockedButtonBg;
        public GameObject unlockedText;

        /// <summary>
        ///  designed for prefab
        /// </summary>
        public void SetUnlockState(bool unlocked)
        {
            if (unlocked)
            {
                if (unlockButton)
                {
                    unlockButton.image.sprite = unlockedButtonBg;
                    // Destroys the Button component only, so the image keeps the new sprite but no
                    // longer responds to clicks.
                    Destroy(unlockButton);
                }

                if (unlockedText)
                {
                    unlockedText.SetActive(true);
                }

                if (price)
                {
                    // The price object is removed, so a later call with false finds no price to
                    // fill.
                    Destroy(price.gameObject);
                }

            }
            else
            {
                if (price)
                {
                    price.text = data.price;
                }

                if (unlockedText)
                {
                    unlockedText.SetActive(false);
                }
            }
        }
    }
}
