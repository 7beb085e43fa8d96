/*
 * Manages the stage selection screen. OnFocusStageChanged stores the focused StageInfo in
 * stageSettings and updates the title, the navigation arrows and the select or buy controls.
 * BuyFocusStage spends coins to unlock the stored stage. On Start, a ftueLevel below 2 is raised
 * to 2, saved, and the Training scene loaded, so the redirect does not repeat while the saved
 * level stays at 2 or more.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Gyro
{
    public class SelectStagePanel : MonoBehaviour
    {
        public Image stageTitle;

        public GameObject previousButton;
        public GameObject nextButton;

        public GameObject selectButton;
        public GameObject buyButton;
        public GameObject priceObj;

        public Text priceText;

        // -- Local settings -- //

        public StageSettings stageSettings;

        // -- Public events -- //

        public UnityEvent onRequestTrain;
        public UnityEvent onNewStageUnlocked;

        // -- UI event -- //

        public void OnFocusStageChanged(StagePreview preview, StageInfo info)
        {
            // The selection is stored even when it is null, so BuyFocusStage later finds no stage
            // and returns early with an error.
            stageSettings.selectedStage = info;

            if (info == null)
            {
                stageTitle.sprite = null;

                previousButton.SetActive(false);
                nextButton.SetActive(false);

                selectButton.SetActive(false);
                buyButton.SetActive(false);
                priceObj.SetActive(false);

                return;
            }

            // Each arrow follows whether the preview can move that way, so the ends of the list
            // hide one arrow.
            previousButton.SetActive(preview.HasPreviousStage());
            nextButton.SetActive(preview.HasNextStage());

            UpdateUIWithInfo(info);
        }

        public void GoToTrainScene()
        {
            SceneManager.LoadScene("Training");
        }

        public void BuyFocusStage()
        {
            StageInfo focusStageInfo = stageSettings.selectedStage;
            if (!focusStageInfo)
            {
                Debug.LogError("Failed to buy focus stage. The info is null!");
                return;
            }

            UserData userData = UserData.Instance;

            // Coins equal to the price are enough. The price is charged before the stage is added,
            // both changes are saved together, and UpdateUIWithInfo reruns for the same stage to
            // refresh the buttons.
            if (userData.GetCoins() >= focusStageInfo.price)
            {
                // First charge.
                userData.SubtractCoins(focusStageInfo.price);

                // Unlock it.
                userData.AddStage(focusStageInfo.id);

                // Save data.
                userData.Save();

                // Show select button.
                UpdateUIWithInfo(focusStageInfo);

                // Play new stage animation.
                onNewStageUnlocked.Invoke();
            }
            else
            {
                GetDailyCoinsDialog.Present(transform);
            }
        }

        private void UpdateUIWithInfo(StageInfo info)
        {
            // Change title image.
            stageTitle.sprite = info.title;
            stageTitle.SetNativeSize();

            // Show select or buy button.
            if (UserData.Instance.CanSelectStage(info.id))
            {
                selectButton.SetActive(true);

                buyButton.SetActive(false);
                priceObj.SetActive(false);
            }
            else
            {
                selectButton.SetActive(false);

                buyButton.SetActive(true);
                priceObj.SetActive(true);
                priceText.text = info.price.ToString();
            }
        }

        private void Start()
        {
            if (UserData.Instance.ftueLevel < 2)
            {
                UserData.Instance.ftueLevel = 2;
                UserData.Instance.Save();
                GoToTrainScene();
            }
        }
    }
}
