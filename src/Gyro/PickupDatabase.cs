/*
 * Asset listing pickup prefabs, looked up by PickupType or picked at random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    public class PickupDatabase : ScriptableObject
    {
        public List<Pickup> pickupList;

        public Pickup GetPickupPrefab(PickupType type)
        {
            foreach (var pickup in pickupList)
            {
                if (pickup.GetPickupType() == type)
                {
                    return pickup;
                }
            }

            return null;
        }

        public Pickup GetRandomPickup()
        {
            // The int overload of Random.Range excludes its upper bound, so every index from 0 to
            // Count - 1 is equally likely; the list must hold at least one entry.
            return pickupList[Random.Range(0, pickupList.Count)];
        }
    }
}
