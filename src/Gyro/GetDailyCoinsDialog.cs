/*
 * Dialog for earning coins by watching a rewarded video, with the daily limit kept in LoginData.
 * Present loads the prefab and opens it through its PopupAnimation, set to destroy on close.
 * Pressing watch shows the loading overlay and requests the ad. On success the callback grants
 * coins, saves both UserData and LoginData, refreshes the counter and raises coinChangeEvent.
 */
using UnityEngine;
using UnityEngine.UI;

using Fancy;

namespace Gyro
{
    public class GetDailyCoinsDialog : MonoBehaviour
    {
        public Text remainTimes;
        public Button watchAdButton;

        public GameEvent coinChangeEvent;

        public static void Present(Transform parent)
        {
            var prefab = Resources.Load<GetDailyCoinsDialog>("UI/GetDailyCoinsDialog");
            if (prefab == null) {
                Debug.LogError("Failed to load prefab!");
                return;
            }

            // If the prefab has no PopupAnimation, the instance is created but never opened.
            var popup = Instantiate(prefab, parent).GetComponent<PopupAnimation>();
            if (popup) {
                popup.destroyOnClose = true;
                popup.Open();
            }
        }

        public void RequestWatchingAd()
        {
            LoadingUI.Show(transform);
            FancyMob.ShowRewardedVideoAd((int)RewardedVideoAdPlacement.RewardedVideo_Coins, OnAdComplete);
        }

        public void OnAdComplete(bool success)
        {
            // The overlay is hidden for failed ads as well as successful ones.
            LoadingUI.Hide();

            if (success) {
                // Each successful ad grants a fixed 100 coins.
                var coins = 100;
                UserData.Instance.AddCoins(coins);
                UserData.Instance.Save();

                LoginData.Instance.AddCoinAdsCount();
                LoginData.Instance.Save();

                UpdateTimes();

                coinChangeEvent.Raise();

                GetCoinMessage.ShowWithCoinNumber(coins, transform, 1.5f);
            }
        }

        private void UpdateTimes()
        {
            var useTimes = LoginData.Instance.GetCoinAdsCount();
            // Shows the used count over the daily cap, for example "2/5". The button is disabled
            // once the count reaches 5.
            remainTimes.text = string.Format("{0}/{1}", useTimes, LoginData.kMaxCoinAdsPerDay);

            watchAdButton.interactable = LoginData.Instance.IsCoinAdAllowed();
        }

        private void OnEnable()
        {
            UpdateTimes();
        }
    }
}
