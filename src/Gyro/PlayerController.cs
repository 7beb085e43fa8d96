/*
 * Drives a gyro from touch input: a press starts a drag along the arrow and hides the on-screen
 * arrow, a release stops it and shows the arrow, and a double tap reverses the spin. Awake loads
 * and attaches the arrow, subscribes to the TouchInput on the object tagged Input and tags this
 * gyro Player.
 */
using UnityEngine;

namespace Gyro
{
    public class PlayerController : MonoBehaviour
    {
        GyroMovement movement;
        GameObject arrow;

        /// <summary>
        /// Remembers the finger state even while disabled, so OnEnable can resume a drag if the
        /// finger is still down.
        /// </summary>
        bool touching = false; // finger down

        public void OnTouchDown()
        {
            touching = true;
            StartDragging();
        }

        public void OnTouchUp()
        {
            touching = false;
            StopDragging();
        }

        /// <summary>
        /// Both drag calls are ignored while the component is disabled, which is how
        /// GyroController's SetControlEnabled blocks touch control.
        /// </summary>
        public void StartDragging()
        {
            if (enabled)
            {
                movement.StartDragging();
                arrow.SetActive(false);
            }
        }

        public void StopDragging()
        {
            if (enabled)
            {
                movement.StopDragging();
                arrow.SetActive(true);
            }
        }

        public void ChangeRotateDirection()
        {
            movement.ChangeRotateDirection();
        }

        void Awake()
        {
            movement = GetComponent<GyroMovement>();
            Setup(movement);
        }

        void OnEnable()
        {
            // it may be reset by Freeze effect
            // reset it here when it's enable back
            if (touching)
            {
                StartDragging();
            }
            else
            {
                arrow.SetActive(true);
            }
        }

        void OnDisable()
        {
            arrow.SetActive(false);
        }

        void Setup(GyroMovement movement)
        {
            // set finger arrow
            GameObject arrowAsset = Resources.Load<GameObject>("PlayerArrow/Arrow");
            if (arrowAsset)
            {
                // The arrow is parented to the movement's arrow holder so it turns with the aiming
                // direction.
                arrow = Instantiate<GameObject>(arrowAsset, movement.ArrowHolder);
                arrow.SetActive(true);
            }

            // control event
            GameObject input = GameObject.FindGameObjectWithTag("Input");
            if (input)
            {
                TouchInput touchInput = input.GetComponent<TouchInput>();
                if (touchInput)
                {
                    touchInput.onTouchDown.AddListener(OnTouchDown);
                    touchInput.onTouchUp.AddListener(OnTouchUp);
                    touchInput.onDoubleTap.AddListener(ChangeRotateDirection);
                }
                else
                {
                    Debug.LogWarning("Failed to get component TouchInput!");
                }
            }
            else
            {
                Debug.LogWarning("Failed to find Input objects.");
            }

            // tag
            gameObject.tag = "Player";
        }
    }
}
