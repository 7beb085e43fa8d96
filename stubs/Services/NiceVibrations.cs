// Stand-in for the Nice Vibrations device-vibration helper (no device here): logs each call.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void iOSInitializeHaptics()
        {
            Debug.Log("[Vibration] haptics ready");
        }

        public static void Vibrate()
        {
            Debug.Log("[Vibration] vibrate");
        }
    }
}
