/*
 * A list asset of GyroInfo entries, looked up by position or by gyroId; both lookups return null
 * instead of throwing when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    [CreateAssetMenu(menuName = "Gyro/Gyro Database")]
    public class GyroDatabase : ScriptableObject
    {
        public List<GyroInfo> gyroList;

        public int Count
        {
            get { return gyroList.Count; }
        }

        // Null when index is out of range.
        public GyroInfo GetEntry(int index)
        {
            if (index < 0 || index >= gyroList.Count)
            {
                return null;
            }
            return gyroList[index];
        }

        // Null when no gyro has this id.
        public GyroInfo GetEntry(string id)
        {
            foreach (var gyro in gyroList)
            {
                // Empty list slots are skipped, and the first entry with the id wins when ids
                // repeat.
                if (gyro && gyro.gyroId == id)
                {
                    return gyro;
                }
            }
            return null;
        }
    }
}
