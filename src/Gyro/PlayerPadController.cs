/*
 * Drives a gyro from a shared 2D pad value: each frame a non-zero value becomes a camera-relative
 * ground direction for a drag and turns the gyro toward it, and a zero value stops the drag. Setup
 * removes the spinning direction rotator since aiming comes from the pad.
 */
using UnityEngine;

namespace Gyro
{
    public class PlayerPadController : MonoBehaviour
    {
        public Fancy.Vector2Variable padInputValue;

        GyroMovement m_Movement;
        Vector3 horizontal;
        Vector3 vertical;

        void Awake()
        {
            m_Movement = GetComponent<GyroMovement>();
            Setup(m_Movement);
        }

        void Setup(GyroMovement movement)
        {
            // tag
            gameObject.tag = "Player";

            // remove rotate direction script
            movement.RemoveDirectionRotate();

            // base direction
            Transform cameraTransform = Camera.main.transform;
            // Both axes are taken from the main camera once, so later camera moves do not change
            // the mapping; vertical is the camera's up flattened onto the ground plane.
            horizontal = cameraTransform.right;
            vertical = Vector3.ProjectOnPlane(cameraTransform.up, Vector3.up);

            // Find the shared pad input
            if (padInputValue == null)
            {
                padInputValue = Resources.Load<Fancy.Vector2Variable>("Input/PadInputValue");
                if (!padInputValue)
                {
                    Debug.LogError("Failed to load pad input value!");
                }
            }
        }

        void Update()
        {
            if (padInputValue.Value == Vector2.zero)
            {
                m_Movement.StopDragging();
            }
            else
            {
                m_Movement.StartDragging(ConvertFromInput(padInputValue.Value));
                m_Movement.TurnLookToDirection();
            }
        }

        Vector3 ConvertFromInput(Vector2 input)
        {
            // Input (1, 0) gives the camera's right vector and (0.5, 0.5) half of each axis; the
            // sum is not normalized, so pad magnitude scales the push.
            return horizontal * input.x + vertical * input.y;
        }
    }
}
