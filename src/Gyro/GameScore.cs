/*
 * Asset holding two point counters, one for the player and one for the computer.
 */
using UnityEngine;
using Fancy;

namespace Gyro
{
    [CreateAssetMenu]
    public class GameScore : ScriptableObject
    {
        public int playerPoint;
        public int computerPoint;
    }
}
