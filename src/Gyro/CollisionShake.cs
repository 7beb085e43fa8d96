/*
 * Shakes this object for 0.4 seconds when a gyro collides with it, then snaps its local position
 * back to the value captured in Awake.
 */
using UnityEngine;
using DG.Tweening;

namespace Gyro
{
    /// <summary>
    /// 碰撞震动
    /// </summary>
    public class CollisionShake : MonoBehaviour
    {
        public float shakePower = 0.1f;

        /// <summary>
        /// 初始位置
        /// </summary>
        private Vector3 _originalPos;

        void OnCollisionEnter(Collision collision)
        {
            //如果是陀螺，则震动
            if (collision.gameObject.layer == Layers.Gyro)
            {
                //震动位置
                transform.DOShakePosition(0.4f, shakePower, 10, 1f, false, true)
                    //完成后回到初始位置
                    .OnComplete( () =>
                    {
                        transform.localPosition = _originalPos;
                    });
            }
        }

        /// <summary>
        /// 唤醒
        /// </summary>
        void Awake()
        {
            // Captured once before any shake, so every shake returns to the same rest position.
            _originalPos = transform.localPosition;
        }
    }
}
