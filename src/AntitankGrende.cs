/*
 * Draws a projectile arc with a LineRenderer. CallRendererLine stores the launch speed, sizes the
 * line to count+1 points and fills it from CalculatePositions. CalculatePositions samples time
 * from 0 to 1 in count equal steps. Each point takes its elevation from player's local pitch and
 * its heading from player's local yaw, and is offset from antitank's position.
 */
using UnityEngine;

public class AntitankGrende : MonoBehaviour
{
    public Transform player;
    public Transform antitank;
    private LineRenderer line;
    public int count = 0;
    private float g;
    private float mVelocity;

    private void Awake()
    {
        line = GetComponent<LineRenderer>();
        // The magnitude is taken so the height formula can subtract gravity explicitly.
        g = Mathf.Abs(Physics.gravity.y);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void CallRendererLine(float _velocity)
    {
        mVelocity = _velocity;
        line.positionCount = count + 1;
        line.SetPositions(CalculatePositions());
    }

    private Vector3[] CalculatePositions()
    {
        Vector3[] points = new Vector3[count + 1];

        // The pitch is negated because a positive X rotation tilts forward downward; a local X of
        // 330 gives -330°, whose sine equals sin 30° = 0.5, an upward launch.
        float angle = Mathf.Deg2Rad * -player.localEulerAngles.x; //角度转弧度
        for (int i = 0; i <= count; i++)
        {
            // With count 10, t steps by 0.1 from 0 to 1, so the arc always covers one second of
            // flight.
            float t = i / (float)count; //t 表示插值,i表示取得的第几个点 (可以理解为 i帧)
            points[i] = CalculatePoint(t, angle);
        }

        return points;
    }

    private Vector3 CalculatePoint(float _t, float _radianAngle)
    {
        // Height is v·sinθ·t − g·t²/2, and horizontal speed v·cosθ is split between x and z by the
        // yaw.
        float y = mVelocity * Mathf.Sin(_radianAngle) * _t - 0.5f * g * _t * _t;

        float x = mVelocity * Mathf.Cos(_radianAngle) * _t * Mathf.Sin(player.localEulerAngles.y * Mathf.Deg2Rad);
        float z = mVelocity * Mathf.Cos(_radianAngle) * _t * Mathf.Cos(player.localEulerAngles.y * Mathf.Deg2Rad);

        return new Vector3(x, y, z) + antitank.position;
    }
}
