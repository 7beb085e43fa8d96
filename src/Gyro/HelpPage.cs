/*
 * Overlay page that shows touch tips and waits for a touch. Awake connects to the TouchToContinue
 * component on touchTips. Each touch runs the callback given to Show, then destroys the page if
 * destroyOnContinue is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Gyro
{
    public class HelpPage : MonoBehaviour
    {
        public bool destroyOnContinue = true;

        public Image touchTips;

        private System.Action _onContinueEvent;

        public static HelpPage Show(Transform parent, System.Action onContinue)
        {
            var prefab = Resources.Load<HelpPage>("UI/HelpPage");
            if (prefab == null) {
                Debug.LogError("Failed to load prefab!");
                // Returns null when the prefab cannot be loaded, so callers must check the result.
                return null;
            }

            var book = Instantiate(prefab, parent);
            book.ShowPage(onContinue);

            return book;
        }

        public void ShowPage(System.Action onContinue)
        {
            touchTips.gameObject.SetActive(true);
            _onContinueEvent = onContinue;
        }

        /// <summary>
        /// The callback runs before destruction. If destroyOnContinue is false, every new touch
        /// runs the callback again.
        /// </summary>
        private void OnTouchToContinue()
        {
            if (_onContinueEvent != null) {
                _onContinueEvent();
            }

            if (destroyOnContinue) {
                Destroy(gameObject);
            }
        }

        private void Awake()
        {
            var touch = touchTips.GetComponent<TouchToContinue>();
            if (touch) {
                touch.continueEvent.AddListener(OnTouchToContinue);
            }
        }
    }
}
