/*
 * One stage as an asset: its id, price, title sprite and a small preview prefab.
 */
using UnityEngine;

namespace Gyro
{
    [CreateAssetMenu(menuName = "Stage/Stage Info")]
    public class StageInfo : ScriptableObject
    {
        public string id;
        public int price;
        public Sprite title;
        public GameObject smallPrefab;      // Shown in the stage preview.
    }
}
