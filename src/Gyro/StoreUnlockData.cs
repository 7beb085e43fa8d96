using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// 解锁数据
    /// </summary>
    [CreateAssetMenu(menuName = "Store/Unlock Data")]
    public class StoreUnlockData : ScriptableObject
    {
        /// <summary>
        /// 价格
        /// </summary>
        public string price;
        /// <summary>
        /// IOS的内购标识
        /// </summary>
        public string appleProductId;
    }
}
