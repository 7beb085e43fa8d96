/*
 * Moves a gyro by pushing its Rigidbody while a drag is active. StartDragging records a direction,
 * resets force, freezes the child direction rotator and raises onDragStartedEvent; StopDragging
 * undoes this and raises onDragEndedEvent, and each event fires only on an actual change of drag
 * state. FixedUpdate builds force while a short ray from the foot hits something, caps it at
 * maxTorque and skips the push above topSpeed. The parameterless StartDragging pushes along
 * arrowHolder's forward.
 */
using UnityEngine;

namespace Gyro
{
    public class GyroMovement : MonoBehaviour
    {
        #region Events
        public event System.Action onDragStartedEvent;
        public event System.Action onDragEndedEvent;
        #endregion

        #region Serialize Properties
        [SerializeField]
        Transform foot;

        // control
        public float dragPower = 0.1f;
        public float maxTorque = 1;
        public float topSpeed = 0;

        // arrow
        [SerializeField]
        Transform arrowHolder;

        [Header("Runtime Data")]
        [SerializeField]
        GyroStats runtimeStats;
        #endregion

        Fancy.RotateLocalEulerAngles m_DirectionRotate;

        #region Private Properties
        Vector3 m_Direction;
        float m_Force;

        bool m_Dragging;
        Transform m_DirectionRoot;
        Rigidbody m_Rigidbody;
        #endregion

        #region Public Properties
        public Rigidbody rbody
        {
            get
            {
                return m_Rigidbody;
            }
        }

        public Transform Foot
        {
            get
            {
                return foot;
            }
        }

        public bool isDragging
        {
            get
            {
                return m_Dragging;
            }
        }

        public Transform ArrowHolder
        {
            get
            {
                return arrowHolder;
            }
        }

        public Vector3 ArrowDirection
        {
            get
            {
                return arrowHolder.forward;
            }
        }
        #endregion

        #region Controlling API
        public void StartDragging()
        {
            StartDragging(ArrowDirection);
        }

        /// <summary>
        /// The direction is updated on every call, even mid-drag, which lets pad control steer
        /// continuously; the force reset, rotator freeze and event happen only on the first call.
        /// </summary>
        public void StartDragging(Vector3 direction)
        {
            m_Direction = direction;

            if (!m_Dragging)
            {
                // Start moving
                m_Dragging = true;
                m_Force = 0;

                SetRotationEnabled(false);

                if (onDragStartedEvent != null)
                {
                    onDragStartedEvent();
                }
            }
        }

        public void StopDragging()
        {
            if (m_Dragging)
            {
                m_Dragging = false;
                m_Force = 0;

                SetRotationEnabled(true);

                if (onDragEndedEvent != null)
                {
                    onDragEndedEvent();
                }
            }
        }

        /// <summary>
        /// Eases the rotator's transform toward the drag direction by a fraction of 3 times
        /// deltaTime each frame.
        /// </summary>
        public void TurnLookToDirection()
        {
            if (m_DirectionRoot)
            {
                Quaternion lookRotation = Quaternion.LookRotation(m_Direction);
                m_DirectionRoot.rotation = Quaternion.Slerp(m_DirectionRoot.rotation, lookRotation, Time.deltaTime * 3);
            }
        }

        /// <summary>
        /// Without the rotator, ChangeRotateDirection and SetRotationEnabled do nothing and
        /// RotateSpeed returns 0, while TurnLookToDirection keeps working because m_DirectionRoot
        /// still holds its transform.
        /// </summary>
        public void RemoveDirectionRotate()
        {
            if (m_DirectionRotate)
            {
                Destroy(m_DirectionRotate);
                m_DirectionRotate = null;
            }
        }

        public void ChangeRotateDirection()
        {
            if (m_DirectionRotate)
            {
                // Negating reverses the spin, for example 90 becomes -90.
                m_DirectionRotate.rotateSpeed *= -1;
            }
        }

        public void MakeRigidbodyStill()
        {
            m_Rigidbody.velocity = Vector3.zero;
        }

        public float RotateSpeed
        {
            get
            {
                if (m_DirectionRotate)
                {
                    return m_DirectionRotate.rotateSpeed;
                }
                return 0;
            }
        }

        public void SetRotationEnabled(bool enabled)
        {
            if (m_DirectionRotate)
            {
                m_DirectionRotate.enabled = enabled;
            }
        }

        /// <summary>
        /// Needs the Rigidbody found in Awake; runtimeStats keeps the loaded stats visible in the
        /// inspector.
        /// </summary>
        public void LoadStats(GyroStats gyroStats)
        {
            runtimeStats = gyroStats;

            m_Rigidbody.mass = gyroStats.Weight;
            m_Rigidbody.drag = gyroStats.RigidbodyDrag;

            topSpeed = gyroStats.TopSpeed;
            dragPower = gyroStats.DragPower;
            maxTorque = gyroStats.MaxTorque;
        }
        #endregion

        void Awake()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
            m_DirectionRotate = GetComponentInChildren<Fancy.RotateLocalEulerAngles>();
            if (m_DirectionRotate)
            {
                m_DirectionRoot = m_DirectionRotate.transform;
            }
            else
            {
                Debug.LogError("Failed to find Fancy.RotateLocalEulerAngles in children!");
            }
        }

        void Update()
        {
            // Each instance reads the Space key itself, so one press reverses every gyro that has
            // a rotator.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                ChangeRotateDirection();
            }
        }

        void FixedUpdate()
        {
            if (m_Dragging)
            {
                // Build up force while touching the ground
                RaycastHit hit;
                // While the 0.2-long downward ray hits, force grows by dragPower times
                // fixedDeltaTime each step up to maxTorque; with 0.1 and 0.02 that adds 0.002 per
                // step, so reaching 1 takes 500 steps, and leaving the ground drops it back to one
                // step's worth.
                if (Physics.Raycast(new Ray(foot.position, -transform.up), out hit, 0.2f))
                {
                    m_Force += dragPower * Time.fixedDeltaTime;
                    if (m_Force > maxTorque)
                    {
                        m_Force = maxTorque;
                    }
                }
                else
                {
                    m_Force = dragPower * Time.fixedDeltaTime;
                }

                // A topSpeed of 0 or less means no limit; above the limit only this step's push is
                // skipped, the built-up force is kept.
                if (topSpeed > 0)
                {
                    float sqrTopSpeed = topSpeed * topSpeed;
                    if (m_Rigidbody.velocity.sqrMagnitude > sqrTopSpeed)
                    {
                        // Exceed speed limit
                        return;
                    }
                }

                // VelocityChange applies the value straight as a velocity change regardless of
                // mass, and the direction is not normalized here, so its length scales the push.
                m_Rigidbody.AddForce(m_Direction * m_Force, ForceMode.VelocityChange);
            }
        }
    }
}
