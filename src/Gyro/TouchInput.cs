/*
 * Watches only the first touch each frame, firing onTouchDown as it begins and onTouchUp as it
 * ends, plus onDoubleTap for a quick second begin.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gyro
{
    /// <summary>
    /// Screen touches as events: finger down, finger up, and a second tap soon after the first.
    /// </summary>
    public class TouchInput : MonoBehaviour
    {
        public float doubleTapInterval = 0.3f;

        public UnityEvent onTouchDown;
        public UnityEvent onTouchUp;
        public UnityEvent onDoubleTap;

        private float m_LastTapTime = -1f;

        private void Update()
        {
            if (Input.touchCount <= 0)
            {
                return;
            }

            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                onTouchDown.Invoke();

                // -1 means no pending tap; clearing it after a double tap makes a third quick tap
                // start a new pair, so taps at 1.0, 1.2 and 1.4 s fire one double tap.
                if (m_LastTapTime >= 0f && Time.time - m_LastTapTime <= doubleTapInterval)
                {
                    m_LastTapTime = -1f;
                    onDoubleTap.Invoke();
                }
                else
                {
                    m_LastTapTime = Time.time;
                }
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                onTouchUp.Invoke();
            }
        }
    }
}
