using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// 购买金币数据
    /// </summary>
    [CreateAssetMenu(menuName = "Store/Coin Data")]
    public class StoreCoinData : ScriptableObject
    {

        public int coins;
        public int bonus;
        /// <summary>
        /// 价格
        /// </summary>
        public string price;

        /// <summary>
        /// IOS的内购标识
        /// </summary>
        public string appleProductId;

        /// <summary>
        /// 总金币
        /// </summary>
        public int totalCoins
        {
            get
            {
                return coins + bonus;
            }
        }
    }
}
