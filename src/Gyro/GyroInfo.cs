using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// One gyro of the game: its id, price, title art, stats and the prefabs of the gyro and its monster
    /// (low for the battle, high for the menu).
    /// </summary>
    [CreateAssetMenu(menuName = "Gyro/Gyro Info")]
    public class GyroInfo : ScriptableObject
    {
        public string gyroId;
        public int gyroPrice;
        public Sprite gyroTitle;
        public GyroStats gyroStats;

        public GameObject gyroLowPrefab;
        public GameObject gyroHighPrefab;
        public GameObject monsterLowPrefab;
        public GameObject monsterHighPrefab;
    }
}
