/*
 * Holds the display anchor for an equipped gyro and turns all of its light objects on or off
 * together.
 */
using UnityEngine;

namespace Gyro
{
    // Tray for displaying equipped gyro
    public class GyroTray : MonoBehaviour
    {
        public Transform anchor;
        public GameObject[] lights;

        public void SetLightOn(bool isOn)
        {
            foreach (var l in lights)
            {
                l.SetActive(isOn);
            }
        }
    }
}
