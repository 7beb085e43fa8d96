using System;
using UnityEngine;
using Fancy;

namespace Gyro
{
    public class DailyBonusPanel : MonoBehaviour
    {
        public DailyBonusCell baseCell;
        public DailyBonusData[] bonusData;
        public GameEvent coinsChangedEvent;

        private DailyBonusCell[] cells;

        // -- Override MonoBehaviour functions -- //

        void Start()
        {
            BuildAllCells();
            ShowBonusInfo();
        }

        // -- Private methods -- //

        // Build cells according to bonusData.
        private void BuildAllCells()
        {
            Transform parent = baseCell.transform.parent;
            cells = new DailyBonusCell[bonusData.Length];

            // Add the base cell first.
            cells[0] = baseCell;

            // Create other cells.
            for (int i = 1; i < cells.Length; i++)
            {
                cells[i] = Instantiate(baseCell, parent);
            }
    
            // Load data into cells. The cell will automatically update itself.
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i].LoadBonusData(bonusData[i], i+1);
            }
        }

        private void ShowBonusInfo()
        {
            // Obtain data.
            int loginDays = LoginData.Instance.ContinuousLoginDays;

            // If it is the first time to show, loginDays is zero.
            if (loginDays <= 0 || loginDays > LoginData.kMaxDays)
            {
                Debug.LogError("Login info has error!");
                return;
            }

            // Mark all gained days.
            for (int i = 0; i < cells.Length; i++)
            {
                if (i >= loginDays)
                {
                    break;
                }
                cells[i].MarkGain();
            }

            // Check if gained reward today.
            DateTime today = DateTime.Today;
            if (LoginData.Instance.IsBonusAvailableAtDate(today))
            {
                // Add bonus number.
                DailyBonusData bonus = bonusData[loginDays - 1];
                UserData.Instance.AddCoins(bonus.bonusNumber);
                UserData.Instance.Save();
                // Refresh UI
                coinsChangedEvent.Raise();

                // Update login data.
                LoginData.Instance.UpdateBonusDate(today);
                LoginData.Instance.ResetRewardedAdsCount();
                LoginData.Instance.ResetCoinAdsCount();
                LoginData.Instance.Save();

                Debug.LogWarning("Reset login data.");
            }
        }
    }
}
