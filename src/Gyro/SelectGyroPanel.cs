/*
 * Drives the gyro selection screen around a MenuGyroRing. While the panel is enabled it listens to
 * the ring's focus changes and refreshes the title, three stat sliders with grade sprites, and the
 * select, buy and price controls. Buying deducts coins, records the gyro in UserData, refreshes
 * the view and swaps the main panel for GetNewGyroPanel. Selecting equips the focused gyro and
 * pops the panel. PresentUserEquippedGyro sets faceToFocus before pushing the panel, so the next
 * OnEnable turns the ring to the equipped gyro.
 */
using UnityEngine;
using UnityEngine.UI;
using Fancy;

namespace Gyro
{
    public class SelectGyroPanel : MonoBehaviour
    {
        public MenuGyroRing gyroRing;
        public GameObject mainSelectPanel;
        public GetNewGyroPanel getNewGyroPanel;

        public GameObject selectedIcon;
        public GameObject selectButton;
        public GameObject buyButton;
        public GameObject priceInfo;

        // -- Gyro information -- //

        [Header("Gyro Information")]
        public Image gyroTitle;
        public Text priceText;
        public Slider speedSlider;
        public Image speedGrade;
        public Slider weightSlider;
        public Image weightGrade;
        public Slider powerSlider;
        public Image powerGrade;

        // Show the ratio with these maximal values.
        public FloatReference maxSpeed;
        public FloatReference maxWeight;
        public FloatReference maxPower;

        [Header("Grade Sprites")]
        public Sprite[] grades;

        [Space(15)]
        public GameEvent coinsChangedEvent;

        // Only when user click the select button, present gyro will be focused.
        private bool faceToFocus = false;

        // -- Public methods -- //

        public void SelectCurrentGyro()
        {
            GyroInfo focusGyroInfo = gyroRing.GetCurrentFocusGyroInfo();

            // EquipGyro's result decides the path: on success the data is saved and the panel pops
            // back, otherwise only an error is logged.
            if (UserData.Instance.EquipGyro(focusGyroInfo.gyroId))
            {
                UserData.Instance.Save();
                PanelAnimation panelAnimation = GetComponent<PanelAnimation>();
                if (panelAnimation)
                {
                    panelAnimation.PopPanel();
                }
            }
            else
            {
                Debug.LogError("Failed to equip gyro: " + focusGyroInfo.gyroId);
            }
        }

        public void BuyCurrentGyro()
        {
            int coins = UserData.Instance.GetCoins();

            GyroInfo focusGyroInfo = gyroRing.GetCurrentFocusGyroInfo();

            // Coins equal to the price are enough and leave zero; for example, 300 coins buys a
            // 300-coin gyro. Otherwise the daily coins dialog opens over this panel.
            if (coins >= focusGyroInfo.gyroPrice)
            {
                UserData.Instance.SubtractCoins(focusGyroInfo.gyroPrice);
                UserData.Instance.AddGyro(focusGyroInfo.gyroId);
                UserData.Instance.Save();

                // OnFocusGyroChanged reruns with the same info so the buttons match the new
                // ownership.
                gyroRing.MakeCurrentGyroNormal();
                OnFocusGyroChanged(focusGyroInfo);

                coinsChangedEvent.Raise();

                ShowGetNewGyroUI();
            }
            else
            {
                GetDailyCoinsDialog.Present(transform);
            }
        }

        public void ShowGetNewGyroUI()
        {
            mainSelectPanel.SetActive(false);
            getNewGyroPanel.Show();
        }

        public void HideGetNewGyroUI()
        {
            getNewGyroPanel.Hide();
            mainSelectPanel.SetActive(true);
        }

        public void PresentUserEquippedGyro(GameObject fromPanel)
        {
            faceToFocus = true;

            PanelAnimation animation = GetComponent<PanelAnimation>();
            if (animation)
            {
                animation.PushPanel(fromPanel);
            }
            else
            {
                Debug.LogError("Failed to find PanelAnimation!");
            }
        }

        // -- Override MonoBehaviour functions -- //

        private void Awake()
        {
            // The new-gyro popup starts hidden; ShowGetNewGyroUI and HideGetNewGyroUI toggle it
            // against mainSelectPanel.
            getNewGyroPanel.gameObject.SetActive(false);
        }

        void OnEnable()
        {
            if (gyroRing)
            {
                gyroRing.SetPlaneVisible(true);
                // The listener is added here and removed in OnDisable, so focus changes while the
                // panel is hidden do not update it.
                gyroRing.onFocusGyroChanged.AddListener(OnFocusGyroChanged);

                // faceToFocus is cleared after one use, so later enables keep whichever gyro the
                // ring last focused.
                if (faceToFocus)
                {
                    // Face to user selected gyro.
                    gyroRing.FaceToUserSelectedGyro();

                    // Update UI
                    GyroInfo info = gyroRing.GetCurrentFocusGyroInfo();
                    OnFocusGyroChanged(info);

                    // Reset the flag.
                    faceToFocus = false;
                }
            }
        }

        void OnDisable()
        {
            if (gyroRing)
            {
                gyroRing.SetPlaneVisible(false);
                gyroRing.onFocusGyroChanged.RemoveListener(OnFocusGyroChanged);
            }
        }

        // -- Private methods -- //

        private void OnFocusGyroChanged(GyroInfo info)
        {
            // A null info hides every action control and skips the stats, leaving the title and
            // sliders as they were.
            if (info == null)
            {
                Debug.Log("Focus gyro info is null!");

                selectedIcon.SetActive(false);
                selectButton.SetActive(false);
                buyButton.SetActive(false);
                priceInfo.SetActive(false);
                return;
            }

            // Update gyro info.
            if (gyroTitle)
            {
                gyroTitle.sprite = info.gyroTitle;
                gyroTitle.SetNativeSize();
            }

            GyroStats stats = info.gyroStats;
            if (speedSlider)
            {
                // Each slider shows a stat as a fraction of its maximum; for example, TopSpeed 15
                // with maxSpeed 20 gives 0.75. Each grade enum indexes into grades, so that array
                // needs an entry for every grade value.
                speedSlider.value = stats.TopSpeed / maxSpeed.Value;
            }

            if (speedGrade)
            {
                speedGrade.sprite = grades[(int)stats.SpeedGrade];
            }

            if (weightSlider)
            {
                weightSlider.value = stats.Weight / maxWeight.Value;
            }

            if (weightGrade)
            {
                weightGrade.sprite = grades[(int)stats.WeightGrade];
            }

            if (powerSlider)
            {
                powerSlider.value = stats.DragPower / maxPower.Value;
            }

            if (powerGrade)
            {
                powerGrade.sprite = grades[(int)stats.PowerGrade];
            }

            // Select and buy buttons.
            // Case 1. It is Already equipped.
            if (info.gyroId == UserData.Instance.GetEquippedGyroId())
            {
                selectedIcon.SetActive(true);

                selectButton.SetActive(false);
                buyButton.SetActive(false);
                priceInfo.SetActive(false);

                gyroRing.PlayCurrentGyroAppearAnimation();

                return;
            }

            // Not equipped currently.
            selectedIcon.SetActive(false);

            // Case 2. This gyro is unlocked.
            if (UserData.Instance.CanEquipGyro(info.gyroId))
            {
                selectButton.SetActive(true);

                buyButton.SetActive(false);
                priceInfo.SetActive(false);

                gyroRing.PlayCurrentGyroAppearAnimation();

                return;
            }

            // Case 3. This gyro is still unavailable.
            selectButton.SetActive(false);

            buyButton.SetActive(true);
            priceInfo.SetActive(true);
            priceText.text = info.gyroPrice.ToString();
        }
    }
}
