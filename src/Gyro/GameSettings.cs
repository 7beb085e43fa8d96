using UnityEngine;
using System.Collections.Generic;
using System;

namespace Gyro
{
    /// <summary>
    /// 游戏设置
    /// </summary>
    [CreateAssetMenu]
    public class GameSettings : ScriptableObject
    {
        /// <summary>
        /// The active settings.
        /// </summary>
        public static GameSettings activeSettings;

        /// <summary>
        /// 玩家信息
        /// </summary>
        [Serializable]
        public class PlayerInfo
        {
            /// <summary>
            /// 名字
            /// </summary>
            public string name;
            /// <summary>
            /// 陀螺大脑
            /// </summary>
            public GyroBrain brain;
            /// <summary>
            /// 陀螺的编号
            /// </summary>
            public string gyroId;
        }

        /// <summary>
        /// 陀螺大脑
        /// </summary>
        [Serializable]
        public enum GyroBrain
        {
            /// <summary>
            /// 玩家
            /// </summary>
            Player,
            /// <summary>
            /// 空闲
            /// </summary>
            Idle,
            /// <summary>
            /// 强人工智能
            /// </summary>
            StrongAI,
            /// <summary>
            /// 弱人工智能
            /// </summary>
            WeakAI,
        }

        /// <summary>
        /// 玩家列表
        /// </summary>
        public List<PlayerInfo> playerList;
        /// <summary>
        /// 赢的硬币
        /// </summary>
        public int winCoins;
        /// <summary>
        /// 失败的硬币
        /// </summary>
        public int loseCoins;

    }
}
