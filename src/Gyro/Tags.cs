using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// 标签
    /// </summary>
    public class Tags
    {
        /// <summary>
        /// 玩家
        /// </summary>
        public const string Player = "Player";
        /// <summary>
        /// 人工智能
        /// </summary>
        public const string AI = "AI";
        /// <summary>
        /// 输入
        /// </summary>
        public const string Input = "Input";
        /// <summary>
        /// 重生
        /// </summary>
        public const string Respawn = "Respawn";
        /// <summary>
        /// 物品
        /// </summary>
        public const string Pickup = "Pickup";
        /// <summary>
        /// 物品生成点
        /// </summary>
        public const string PickupSpawn = "PickupSpawn";
        /// <summary>
        /// 金币生成点
        /// </summary>
        public const string CoinSpawn = "CoinSpawn";
    }
}
