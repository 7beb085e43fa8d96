using UnityEngine;
using UnityEngine.UI;
using Fancy;

namespace Gyro
{
    /// <summary>
    /// The battle's end: pays the match's coins (the settings' win or lose coins plus those collected)
    /// into the save and shows the result and the sum. Its buttons play again or go to the menu.
    /// </summary>
    public class GameOverPanel : MonoBehaviour
    {
        // -- UI component -- //

        public Text resultText;
        public Text coinText;

        // -- Variables -- //

        public IntVariable roundResult;
        public IntVariable collectCoinCount;

        // -- Game events -- //

        public void Show()
        {
            bool win = RoundResultUtility.DoesPlayerWin(roundResult);
            GameSettings settings = GameSettings.activeSettings;
            int coins = (win ? settings.winCoins : settings.loseCoins) + collectCoinCount.Value;

            var userData = UserData.Instance;
            userData.AddCoins(coins);
            userData.Save();

            gameObject.SetActive(true);
            resultText.text = win ? "You win" : "You lose";
            coinText.text = "+" + coins;
        }
    }
}
