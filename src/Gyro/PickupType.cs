/*
 * An asset that stands for one kind of pickup and holds its display name.
 */
using UnityEngine;

namespace Gyro
{
    [CreateAssetMenu(menuName = "Gyro/Pickup Type")]
    public class PickupType : ScriptableObject
    {
        public string pickupName;           // For UI display.
    }
}
