/*
 * Pressing Y starts a spin about −Z while RotateTowards pulls the rotation toward TargetPos
 * degrees about Z at _rotateSpeed degrees per second. Once within 1 degree, it snaps to the target
 * and stops.
 */
using UnityEngine;

public class RotationTest : MonoBehaviour
{
    public float _rotateSpeed = 2;
    Quaternion _targetAngle = Quaternion.identity;
    public float Speed = 100;

    public float RotateTime = 5;
    public float TargetPos = 90;

    Transform _rotateTrans;
    bool _isStartRotate;
    float _startTime;
    float _curTime;
    // Use this for initialization
    void Start()
    {
        _rotateTrans = gameObject.GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Y))
        {
            _isStartRotate = true;
            _startTime = Time.deltaTime;
            _targetAngle = Quaternion.Euler(0.0f, 0.0f, TargetPos);
        }

        if (_isStartRotate)
        {
            {
                _rotateTrans.Rotate(new Vector3(0, 0, -1) * Speed * Time.deltaTime);

                // The drop is per frame, not per second. From 100, Speed reaches 0 after 200
                // frames and then turns negative, reversing the spin. It is never restored, so
                // each later press starts slower.
                Speed -= 0.5f;
                _rotateTrans.rotation = Quaternion.RotateTowards(_rotateTrans.rotation, _targetAngle, _rotateSpeed * Time.deltaTime);

                // The 1-degree threshold plus the snap ends the rotation exactly on the target.
                if (Quaternion.Angle(_rotateTrans.rotation, _targetAngle) < 1)
                {
                    _rotateTrans.rotation = _targetAngle;
                    _isStartRotate = false;
                }
            }
        }
    }
}
