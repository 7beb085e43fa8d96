using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// Movement stats of a gyro and the grades shown for them. Defaults are GyroMovement's own.
    /// </summary>
    [CreateAssetMenu(menuName = "Gyro/Gyro Stats")]
    public class GyroStats : ScriptableObject
    {
        // Index into the grade sprites of the select panel, lowest first.
        public enum Grade
        {
            C,
            B,
            A,
            S
        }

        public float TopSpeed;              // 0: no limit.
        public float Weight = 1f;           // Rigidbody mass.
        public float DragPower = 0.1f;      // Force gained per second while dragging.
        public float MaxTorque = 1f;        // Most force of one drag.
        public float RigidbodyDrag;

        public Grade SpeedGrade;
        public Grade WeightGrade;
        public Grade PowerGrade;
    }
}
