/*
 * Shows the player's coin total, refreshed on enable or when UpdateCoins is called. It also opens
 * the daily coins dialog under this object's parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gyro
{
    public class WalletUI : MonoBehaviour
    {
        public Text coinNumber;

        public void UpdateCoins()
        {
            coinNumber.text = UserData.Instance.GetCoins().ToString();
        }

        public void PresentGetDailyCoins()
        {
            GetDailyCoinsDialog.Present(transform.parent);
        }

        private void OnEnable()
        {
            UpdateCoins();
        }
    }
}
