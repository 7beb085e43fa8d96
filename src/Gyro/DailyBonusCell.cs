using UnityEngine;
using UnityEngine.UI;

namespace Gyro
{
    /// <summary>
    /// One day of the daily bonus panel: the day, its coins and a mark once gained.
    /// </summary>
    public class DailyBonusCell : MonoBehaviour
    {
        public Text dayText;
        public Text bonusText;
        public GameObject gainedMark;

        public void LoadBonusData(DailyBonusData data, int day)
        {
            dayText.text = string.Format("Day {0}", day);
            bonusText.text = data.bonusNumber.ToString();
            gainedMark.SetActive(false);
        }

        public void MarkGain()
        {
            gainedMark.SetActive(true);
        }
    }
}
