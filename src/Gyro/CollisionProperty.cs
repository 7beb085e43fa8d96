using Fancy;
using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// How hard this object bounces back a gyro that hits it (CollisionProcessor reads it).
    /// </summary>
    public class CollisionProperty : MonoBehaviour
    {
        public FloatReference bounceScale;
    }
}
