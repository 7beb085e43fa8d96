/*
 * Opens the store by pushing its PanelAnimation over the first active child panel of this object,
 * skipping the store panel itself. If no such child is active, it logs an error and does nothing.
 */
using UnityEngine;

namespace Gyro
{
    public class OpenStoreHandler : MonoBehaviour
    {
        public PanelAnimation storeAnimation;

        public void OpenStore()
        {
            // Find an active panel from the panel stack.
            GameObject fromPanel = null;
            foreach (Transform child in transform)
            {
                var panel = child.gameObject;
                if (panel.activeSelf && panel != storeAnimation.gameObject)
                {
                    fromPanel = panel;
                    break;
                }
            }

            if (fromPanel == null)
            {
                Debug.LogError("Faild to get an active from panel.");
                return;
            }

            storeAnimation.PushPanel(fromPanel);
        }
    }
}
