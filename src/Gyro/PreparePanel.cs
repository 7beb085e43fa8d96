/*
 * Lets the player pick an ease level and then starts a battle. The chosen index sets the button
 * sprites, the description text, stageSettings.easeLevel and GameSettings.activeSettings.
 * StartGame saves the stage and level in UserData before loading the Battle scene, and OnEnable
 * restores the level last saved there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Gyro
{
    public class PreparePanel : MonoBehaviour
    {
        // -- UI component -- //

        public Button[] buttons;
        public Sprite normalButton;
        public Sprite selectedButton;
        public UnityEngine.UI.Text easeLevelText;
        public string[] easeLevelDescription;

        // -- Local settings -- //

        public StageSettings stageSettings;
        public GameSettings[] gameSettings;

        // -- UI events -- //

        public void EaseLevelButtonPressed(int level)
        {
            ChangeSelectedEaseLevel(level);
        }

        public void StartGame()
        {
            // Save selected stage id.
            var userData = UserData.Instance;
            userData.SelectStage(stageSettings.selectedStage.id);

            // Save ease level
            userData.SetStageEaseLevel(stageSettings.easeLevel);
            
            userData.Save();

            // Start game scene.
            SceneManager.LoadScene("Battle");
        }

        // -- Override MonoBehaviour functions -- //

        void OnEnable()
        {
            ChangeSelectedEaseLevel(UserData.Instance.GetStageEaseLevel());
        }

        // -- Private methods -- //

        // Change UI and local settings.
        private void ChangeSelectedEaseLevel(int index)
        {
            // The index must be valid for easeLevelDescription and gameSettings; an index outside
            // buttons just leaves every button unselected.
            stageSettings.easeLevel = index;

            for (int i = 0; i < buttons.Length; i++)
            {
                Image buttonImage = buttons[i].GetComponent<Image>();

                if (i == index)
                {
                    // The chosen button is disabled so it cannot be pressed again while selected,
                    // and it shows the selectedButton sprite.
                    buttons[i].enabled = false;
                    if (buttonImage)
                    {
                        buttonImage.sprite = selectedButton;
                    }
                }
                else
                {
                    buttons[i].enabled = true;
                    if (buttonImage)
                    {
                        buttonImage.sprite = normalButton;
                    }
                }
            }

            if (easeLevelText)
            {
                easeLevelText.text = easeLevelDescription[index];
            }

            // activeSettings is static, so this choice is still set after the Battle scene loads.
            GameSettings.activeSettings = gameSettings[index];
        }
    }
}
