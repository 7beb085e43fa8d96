using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// 图层
    /// </summary>
    public class Layers
    {
        /// <summary>
        /// 陀螺
        /// </summary>
        public static int Gyro = LayerMask.NameToLayer("Gyro");
        /// <summary>
        /// 陀螺底部
        /// </summary>
        public static int GyroFoot = LayerMask.NameToLayer("GyroFoot");
        /// <summary>
        /// 障碍
        /// </summary>
        public static int Obstacle = LayerMask.NameToLayer("Obstacle");
        /// <summary>
        /// 物品
        /// </summary>
        public static int Item = LayerMask.NameToLayer("Item");

        /// <summary>
        /// 图层掩码
        /// </summary>
        public class Masks
        {
            /// <summary>
            /// 陀螺图层的掩码
            /// </summary>
            public static int HitGyroMask = 1 << Layers.Gyro;
        }
    }
}
