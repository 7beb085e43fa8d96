/*
 * Store screen that sells coin packs and a no-ads unlock through IAPStore, and grants coins for
 * rewarded ads. It subscribes to IAPStore's static events in Awake and unsubscribes in OnDestroy.
 * OnEnable initializes the store once, using the Apple product ids from the coin loaders and the
 * no-ads loader. A pressed package's data is cached in m_SelectedCoinData, so the later purchase
 * or ad callback knows how many coins to grant. Each request shows the loading overlay and each
 * callback hides it.
 */
using UnityEngine;

using Fancy;

namespace Gyro
{
    public class StorePanel : MonoBehaviour
    {
        public GameEvent coinsChangedEvent;

        public CoinDataLoader[] coinDataLoaders;
        public GameObject rewardedAdsButton;
        public UnlockDataLoader noAdsLoader;

        private StoreCoinData m_SelectedCoinData;

        public void OnPackagePressed(GameObject package)
        {
            if (!CacheSelectedData(package)) {
                return;
            }

            // RequestCoinPurchase calls Show again, which has no effect while this overlay exists.
            LoadingUI.Show(transform);

            RequestCoinPurchase();
        }

        public void OnAdsPackagePressed(GameObject package)
        {
            if (!CacheSelectedData(package)) {
                return;
            }

            LoadingUI.Show(transform);

            RequestAds();
        }
        
        public void UnlockNoAds()
        {
            LoadingUI.Show(transform);
            RequestNoAdsUnlock();
        }

        public void RestorePurchased()
        {
            LoadingUI.Show(transform);
            RequestRestorePurchase();
        }

        private void Awake()
        {
            RegisterStoreEvents();
        }

        /// <summary>
        /// IAPStore's events are static, so without this a destroyed panel would still be called
        /// back.
        /// </summary>
        private void OnDestroy()
        {
            UnregisterStoreEvents();
        }

        private void OnEnable()
        {
            CreateStore();
        }

        private void Start()
        {
            UpdateNoAdsUI();
            UpdateRewardedAdsUI();
        }

        private void RegisterStoreEvents()
        {
            IAPStore.onInitDone += OnStoreInitDone;
            IAPStore.onPurchaseFinished += OnStorePurchaseFinished;
            IAPStore.onRestoreFinished += OnStoreRestoreFinished;
        }

        private void UnregisterStoreEvents()
        {
            IAPStore.onInitDone -= OnStoreInitDone;
            IAPStore.onPurchaseFinished -= OnStorePurchaseFinished;
            IAPStore.onRestoreFinished -= OnStoreRestoreFinished;
        }

        private void CreateStore()
        {
            // Initialization happens only once across panel enables. The overlay shown here stays
            // until onInitDone arrives.
            var store = IAPStore.Instance;
            if (store.IsInited()) {
                return;
            }

            LoadingUI.Show(transform);

            // Consumable ids are collected in the order of coinDataLoaders. The single
            // non-consumable is the no-ads product.
            var ids = new string[coinDataLoaders.Length];
            for (var i = 0; i < ids.Length; ++i) {
                var data = coinDataLoaders[i].data;
                ids[i] = data.appleProductId;
            }

            var nonConsumableIds = new string[] { noAdsLoader.data.appleProductId };

            store.Init(ids, nonConsumableIds);
        }

        private void OnStoreInitDone(string error)
        {
            LoadingUI.Hide();

            if (error != null) {
                Debug.LogError(error);
            }
        }

        /// <summary>
        /// A successful product other than the no-ads id counts as coins and is granted from the
        /// cached selection. Otherwise a success message is shown and no-ads is unlocked.
        /// </summary>
        private void OnStorePurchaseFinished(string productId, bool success, string error)
        {
            LoadingUI.Hide();

            if (success) {
                if (IsCoinProduct(productId)) {
                    PromptCoinAddedMessage();
                }
                else {
                    PromptPaymentSucceededMessage();
                    if (productId == noAdsLoader.data.appleProductId) {
                        OnNoAdsUnlockSucceeded();
                    }
                }
            }
            else {
                PromptPaymentFailedMessage();
            }
        }

        /// <summary>
        /// The restore result is not used beyond hiding the overlay.
        /// </summary>
        private void OnStoreRestoreFinished(bool success)
        {
            LoadingUI.Hide();
        }

        /// <summary>
        /// Returns false when the object has no CoinDataLoader or its data is null. In that case
        /// the caller shows no overlay and makes no request.
        /// </summary>
        private bool CacheSelectedData(GameObject package)
        {
            var loader = package.GetComponent<CoinDataLoader>();
            if (loader == null) {
                Debug.LogError("Failed to get store data loader!");
                return false;
            }

            m_SelectedCoinData = loader.data;
            return m_SelectedCoinData != null;
        }

        /// <summary>
        /// Any id other than the no-ads id counts as a coin product.
        /// </summary>
        private bool IsCoinProduct(string productId)
        {
            return noAdsLoader.data.appleProductId != productId;
        }

        private void PromptCoinAddedMessage()
        {
            if (m_SelectedCoinData == null) {
                Debug.LogError("Selected store coin data is null");
                return;
            }

            // The amount is the cached package's totalCoins. For example, 500 adds 500 coins,
            // saves, raises the event and shows "+500".
            var coins = m_SelectedCoinData.totalCoins;
            AddCoins(coins);

            GetCoinMessage.ShowWithCoinNumber(coins, transform, 1.5f);
        }

        private void PromptPaymentSucceededMessage()
        {
            PaymentMessage.ShowResult(true, transform, 1.5f);
        }

        private void PromptPaymentFailedMessage()
        {
            PaymentMessage.ShowResult(false, transform, 1.5f);
        }

        private void OnNoAdsUnlockSucceeded()
        {
            UserData.Instance.UnlockNoAds();
            UserData.Instance.Save();

            UpdateNoAdsUI();
        }

        private void UpdateNoAdsUI()
        {
            // The banner is only hidden here when no-ads is unlocked; it is never shown again from
            // this method.
            noAdsLoader.SetUnlockState(UserData.Instance.IsNoAdsUnlocked());
            if (UserData.Instance.IsNoAdsUnlocked()) {
                FancyMob.HideBannerAd();
            }
        }

        private void AddCoins(int addNumber)
        {
            UserData.Instance.AddCoins(addNumber);
            UserData.Instance.Save();

            coinsChangedEvent.Raise();
        }

        private void RequestCoinPurchase()
        {
            if (m_SelectedCoinData == null) {
                Debug.LogError("Selected coin data is null!");
                return;
            }

            LoadingUI.Show(transform);

            IAPStore.Instance.BuyProductID(m_SelectedCoinData.appleProductId);
        }

        private void RequestNoAdsUnlock()
        {
            var data = noAdsLoader.data;
            if (data == null) {
                Debug.LogError("No ads product data is null!");
                return;
            }

            LoadingUI.Show(transform);

            IAPStore.Instance.BuyProductID(data.appleProductId);
        }

        private void RequestRestorePurchase()
        {
            LoadingUI.Show(transform);

            IAPStore.Instance.RestorePurchases();
        }

        private void UpdateRewardedAdsUI()
        {
            // The rewarded-ads button disappears once LoginData's rewarded-ad count reaches 50.
            var visible = LoginData.Instance.IsRewardedAdsAllowed();
            rewardedAdsButton.SetActive(visible);
        }

        private void RequestAds()
        {
            LoadingUI.Show(transform);
            FancyMob.ShowRewardedVideoAd((int)RewardedVideoAdPlacement.RewardedVideo_Coins, OnAdsDone);
        }

        /// <summary>
        /// The grant uses the selection cached by OnAdsPackagePressed. The ad is counted in
        /// LoginData's rewarded-ad counter, which is separate from the daily coin-ad counter.
        /// </summary>
        private void OnAdsDone(bool success)
        {
            LoadingUI.Hide();

            if (success) {
                PromptCoinAddedMessage();

                LoginData.Instance.AddRewardedAds();
                LoginData.Instance.Save();
                UpdateRewardedAdsUI();
            }
        }
    }
}
