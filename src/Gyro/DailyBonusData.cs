/*
 * Store asset created from the editor menu that holds a single bonus number.
 */
using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// 每日奖励数据
    /// </summary>
    [CreateAssetMenu(menuName = "Store/Daily Bonus")]
    public class DailyBonusData : ScriptableObject
    {
        public int bonusNumber;
    }
}
