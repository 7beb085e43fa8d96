/*
 * Each frame, fires continueEvent when the touch at index 0 is in its Began phase, so each new
 * touch fires it once.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gyro
{
    public class TouchToContinue : MonoBehaviour
    {
        public UnityEvent continueEvent;

        private void Update()
        {
            if (Input.touchCount > 0) {
                var touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began) {
                    continueEvent.Invoke();
                }
            }
        }
    }
}
