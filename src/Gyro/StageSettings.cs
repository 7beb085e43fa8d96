/*
 * Stage asset created from the editor menu that holds the selected stage and an integer ease
 * level.
 */
using UnityEngine;

namespace Gyro
{
    [CreateAssetMenu(menuName="Stage/Stage Settings")]
    public class StageSettings : ScriptableObject
    {
        public StageInfo selectedStage;
        /// <summary>
        /// 简单程度
        /// </summary>
        public int easeLevel;
    }
}
