/*
 * Vibration switch: Awake publishes the instance and initializes iOS haptics, and TriggerVibrate
 * vibrates only while isVibrate, which SetUI toggles, is true.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class VibrationManger : MonoBehaviour
{
    private static VibrationManger instance;
    public bool isVibrate = true;
    public static VibrationManger GetInstance()
    {
        return instance;
    }
    private void Awake()
    {
        instance = this;
        MMVibrationManager.iOSInitializeHaptics();
    }

    public void TriggerVibrate()
    {
        if (isVibrate)
            MMVibrationManager.Vibrate();
    }
}
