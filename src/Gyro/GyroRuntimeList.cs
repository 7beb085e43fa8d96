using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// The gyros in the current battle, shared by the game manager and the AI.
    /// </summary>
    [CreateAssetMenu(menuName = "Gyro/Gyro Runtime List")]
    public class GyroRuntimeList : ScriptableObject
    {
        public List<GyroController> Items = new List<GyroController>();

        public void Add(GyroController gyro)
        {
            if (!Items.Contains(gyro))
            {
                Items.Add(gyro);
            }
        }
    }
}
