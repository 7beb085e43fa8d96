using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    public class AIController : MonoBehaviour
    {
        public bool crazyMan;

        // Check leastDragTime after this time to stop dragging
        public float leastDragTime = 0.4f;

        // Sometimes it's hard to be precise,
        // and we are allowed to tolerate a max correction angle
        // to make the game more reasonable
        public float maxStepAngle = 4;

        // Prefer picking up an item instead of attacking a random target
        public bool enablePickupCheck = true;

        GyroRuntimeList _gyroRuntimeList;

        float _angleStep;

        GyroMovement _movement;
        float _latestEndDragTime;

        // An attack target
        Transform _target;
        GyroController _targetGyro;

        float _previousSqrDistance = Mathf.Infinity;
        float _previousAngle = Mathf.Infinity;

        float _targetCheckTime;
        float _targetCheckMinWait = 8.0f;
        float _targetCheckMaxWait = 15.0f;
        bool _usePadControl;

        float _changeRotationTime;
        float _changeRotationWait = 3.0f;
        float _stopDistance = 3.0f;
        float _attackAllowTime;
        float _attackWait = 1.0f;

        public void SetupGyroRuntimeList(GyroRuntimeList list)
        {
            _gyroRuntimeList = list;
        }

        void Awake()
        {
            _movement = GetComponent<GyroMovement>();
            _angleStep = Mathf.Abs(_movement.RotateSpeed) / 30.0f * 0.5f;
            _usePadControl = false;
            
            // Set the tag for other gyros to find
            gameObject.tag = "AI";

            // Pick up targets
            PickPlayerAsTarget();

            // Schedule the next scan for better target
            ScheduleTargetCheck();
        }

        void Update()
        {
            // Scan the field to find a target
            ScanForTarget();

            if (_target)
            {
                if (_usePadControl)
                {
                    PadDirectionCheck();
                }
                else if (crazyMan)
                {
                    CrazyRotateDirectionCheck();
                }
                else
                {
                    SimpleRotateDirectionCheck();
                }
            }
            else
            {
                // No target? Bad luck! Everything will be stopped!
                StopAttack();
            }
        }

        void StartAttack()
        {
            if (!_movement.isDragging)
            {
                _movement.StartDragging();
                _latestEndDragTime = Time.time + leastDragTime;
            }
        }

        void StopAttack()
        {
            // Do not let the rotate speed change after attacking, or
            // the bot will miss the target because of inaccurate estimation
            if (_movement.isDragging && Time.time > _latestEndDragTime)
            {
                _movement.StopDragging();
            }
        }

        // Scan for new targets in the field
        void ScanForTarget()
        {
            // Check for new target only after the min-check-time
            if (_targetCheckTime < Time.time)
            {
                bool pickRandomTarget = true;

                if (enablePickupCheck)
                {
                    Transform item = PickItem();
                    if (item != null)
                    {
                        _target = item;
                        _targetGyro = null; // item is not a gyro
                        pickRandomTarget = false;
                    }
                }

                if (pickRandomTarget)
                {
                    PickRandomTarget();
                }

                ScheduleTargetCheck();
            }

            if (!IsTargetValid())
            {
                PickRandomTarget();
                ScheduleTargetCheck();
            }
        }

        // Removed by other bots? In that case, do not track it.
        bool IsTargetValid()
        {
            // Gyro type, it has IsAlive
            if (_targetGyro != null && !_targetGyro.IsAlive())
            {
                return false;
            }
            // Pickup type
            return _target != null && _target.gameObject.activeSelf;
        }

        void ScheduleTargetCheck()
        {
            _targetCheckTime = Time.time + Random.Range(_targetCheckMinWait, _targetCheckMaxWait);
        }

        void ScheduleAttackWait()
        {
            _attackAllowTime = Time.time + _attackWait;
        }

        void PickPlayerAsTarget()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player)
            {
                GyroController gyroController = player.GetComponent<GyroController>();
                if (gyroController.IsAlive())
                {
                    _target = player.transform;
                    _targetGyro = gyroController;
                }
                else
                {
                    _target = null;
                    _targetGyro = null;
                }
            }
        }

        // Find another gyro as attack target
        void PickRandomTarget()
        {
            GyroController randomGyro = null;
            if (_gyroRuntimeList == null)
            {
                return;
            }
            List<GyroController> items = _gyroRuntimeList.Items;
            do
            {
                randomGyro = items[Random.Range(0, items.Count)];
            }
            while (randomGyro.transform == transform);

            if (randomGyro.IsAlive())
            {
                _target = randomGyro.transform;
                _targetGyro = randomGyro;
            }
            else
            {
                _target = null;
                _targetGyro = null;
            }
        }

        // Find a pickup item as target
        Transform PickItem()
        {
            GameObject pickup = GameObject.FindGameObjectWithTag("Pickup");
            if (pickup != null && pickup.activeSelf)
            {
                return pickup.transform;
            }

            return null;
        }

        // Use rotate angle to check locked direction
        void SimpleRotateDirectionCheck()
        {
            // Square target through-distance and gyro's original front angle
            // NOTE: It's easy to make it Vector2 from Vector3, set y to zero.
            Vector3 directionToTarget = _target.position - transform.position;
            directionToTarget.y = 0;
            float sqrDistance = directionToTarget.sqrMagnitude;
            // Make the angle from 0 to 180 degrees
            float angle = Vector3.Angle(_movement.ArrowDirection, directionToTarget);

            // Stop? Or wait? Or change direction?
            if (angle <= _angleStep)
            {
                if (Time.time > _attackAllowTime)
                {
                    StartAttack();
                }
            }
            else
            {
                // Need stop or wait?
                if (_movement.isDragging)
                {
                    // Stop when the gyro is pushed away or it's too close to the target
                    if (sqrDistance > _previousSqrDistance || sqrDistance < _stopDistance * _stopDistance)
                    {
                        StopAttack();
                        ScheduleAttackWait();
                    }
                }
                else
                {
                    // Change direction after a wait to prevent runaway from the target
                    if (Time.time > _changeRotationTime)
                    {
                        _movement.ChangeRotateDirection();
                        _changeRotationTime = Time.time + _changeRotationWait;
                    }
                }
                _previousAngle = angle;
            }

            _previousSqrDistance = sqrDistance;
        }

        void CrazyRotateDirectionCheck()
        {
            // Square target through-distance and gyro's original front angle
            // NOTE: It's easy to make it Vector2 from Vector3, set y to zero.
            Vector3 directionToTarget = _target.position - transform.position;
            directionToTarget.y = 0;
            float sqrDistance = directionToTarget.sqrMagnitude;
            // Make the angle from 0 to 180 degrees
            float angle = Vector3.Angle(_movement.ArrowDirection, directionToTarget);

            // Stop? Or wait? Or change direction?
            if (angle <= _angleStep)
            {
                StartAttack();
            }
            else
            {
                // Need stop or wait?
                if (_movement.isDragging)
                {
                    // Stop when the gyro is pushed away or it turns too far from the target
                    if (sqrDistance > _previousSqrDistance || angle > _angleStep * maxStepAngle)
                    {
                        StopAttack();
                    }
                }
                else
                {
                    // Change direction determined by previous angle
                    if (angle > _previousAngle)
                    {
                        _movement.ChangeRotateDirection();
                    }
                }
                _previousAngle = angle;
            }

            _previousSqrDistance = sqrDistance;
        }

        void PadDirectionCheck()
        {
            Vector3 directionToTarget = _target.position - transform.position;
            directionToTarget.y = 0;

            _movement.StartDragging(directionToTarget.normalized);
            _movement.TurnLookToDirection();
        }
    }
}
