/*
 * Traces a parabola forward from this transform. Height is a·z² + b·z over horizontal distance z,
 * where b is the forward direction's slope. Each frame it moves spawned markers to every space-th
 * metre and raycasts between consecutive samples. On the first hit, SetLine redraws the
 * LineRenderer along the curve up to the hit and moves sphere there.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 抛物线射线
/// </summary>
public class ParabolaRay : MonoBehaviour
{

    public float a;    //二次函数的二次系数
    private float k = 0;     //二次函数的一次系数
    private float b = 0;     //二次函数的常数项
    public float space = 5;     //模拟抛物线的精度，单位：米
    public LineRenderer line;   //画线的组件
    public int density;

    public GameObject sphere;
    List<GameObject> points = new List<GameObject>();
    private Vector3 prevPoint;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < density; i++)
        {
            // sphere is the template here, and SetLine later moves the template itself to the hit
            // point.
            points.Add(Instantiate(sphere));
        }
        // There are density curve positions plus one final slot for the hit point.
        line.positionCount = density + 1;
        prevPoint = transform.position;
    }

    void Update()
    {
        {
            Vector3 flat = transform.forward;
            flat.y = 0;
            // This is rise over horizontal run; forward (0, 0.6, 0.8) gives 0.75. Since the
            // curve's slope at z = 0 is b, the path leaves along the aim direction.
            k = transform.forward.y / flat.magnitude;
            b = k;
        }
        bool ishit = false;
        // The raycast chain restarts from the origin every frame, because Cast carries prevPoint
        // forward between samples.
        prevPoint = transform.position;

        for (int i = 0; i < density; i++)
        {
            Vector3 pos = GetPosition(i * space);
            points[i].transform.position = pos;

            ishit = Cast(pos);
            // Markers beyond the hit keep the positions they had in earlier frames.
            if (ishit) break;
        }
    }

    /// <summary>
    /// 给定距离后返回位置
    /// </summary>
    /// <param name="z">物体距离</param>
    /// <returns></returns>
    private Vector3 GetPosition(float z)
    {
        float y = a * z * z + b * z;

        Vector3 dir = transform.forward;
        dir.y = 0;
        dir = dir.normalized;
        Vector3 position = transform.position + (dir * z);
        position.y = transform.position.y + y;

        return position;
    }

    private bool Cast(Vector3 currentPoint)
    {
        Vector3 dir = currentPoint - prevPoint;
        RaycastHit hit;

        // The ray length is limited to the segment, so only obstacles between adjacent samples
        // count.
        if (Physics.Raycast(prevPoint, dir.normalized, out hit, dir.magnitude))
        {
            SetLine(hit.point);
            prevPoint = transform.position;
            return true;
        }
        else
        {
            prevPoint = currentPoint;
            return false;
        }
    }
    private void SetLine(Vector3 endPos)
    {
        Vector3 startPos = transform.position;
        endPos.y = 0;
        startPos.y = 0;
        // The horizontal distance to the hit is split into density steps for the curve; the last
        // slot gets the hit point with its height set to 0.
        float length = Vector3.Distance(startPos, endPos) / density;
        for (int i = 0; i < density; i++)
        {
            line.SetPosition(i, GetPosition(i * length));
        }
        line.SetPosition(density, endPos);

        sphere.transform.position = endPos;
    }
}
