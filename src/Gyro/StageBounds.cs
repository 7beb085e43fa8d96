/*
 * Kills a gyro when its foot collider leaves this trigger volume. It finds the GyroController on
 * the foot's parents and skips gyros that are already dead.
 */
using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// 舞台边界
    /// </summary>
    public class StageBounds : MonoBehaviour
    {
        void OnTriggerExit(Collider other)
        {
            //陀螺底部离开边界时，如果陀螺还活着则死亡
            if( other.gameObject.layer == Layers.GyroFoot)
            {
                GyroController gyro = other.GetComponentInParent<GyroController>();
                if(gyro && gyro.IsAlive())
                {
                    gyro.Die();
                }
            }
        }
    }
}
