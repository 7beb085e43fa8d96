/*
 * While FunKaoYanLiMgr.isPingPong is set, swings moveRay back and forth around its local y axis.
 * isFire reports whether the current angle lies inside one of five angle windows. Init picks the
 * window at random and shows the matching object.
 */
using UnityEngine;
public class Test_Slider : MonoBehaviour
{
    public Transform moveRay;
    public bool isFire;

    public GameObject[] yanseObjs;
    /// <summary>
    /// These are parallel arrays: index i is the window for yanseObjs[i], so yanseObjs may have at
    /// most five entries.
    /// </summary>
    private float[] leftAngle = new float[] { -36 ,-21 ,-6 ,8 ,22};
    private float[] rightAngle = new float[] {-22 ,-7 ,7 ,21 ,37 };

    private float minAngle, MaxAngle;
    public float angle = 50,realAngele = 50;
    public float speed = 20;
    public int random;
    // Use this for initialization
    void Start()
    {
    }

    public void Init()
    {
        random = Random.Range(0, yanseObjs.Length);
        for (int i = 0; i < yanseObjs.Length; i++)
        {
            yanseObjs[i].SetActive(random == i);
        }

        minAngle = leftAngle[random];
        MaxAngle = rightAngle[random];   
    }

    // Update is called once per frame
    void Update()
    {
        if (!FunKaoYanLiMgr.isPingPong)
        {
            return;
        }

        // PingPong over 0 to 2×angle, minus angle, sweeps from -angle to +angle; with angle 50 and
        // speed 20, one sweep takes 5 seconds.
        float nextY = Mathf.PingPong(Time.time * speed, angle * 2f) - angle;

        // x and z are copied from this object, not from moveRay.
        moveRay.localEulerAngles = new Vector3(transform.localEulerAngles.x, nextY, transform.localEulerAngles.z);

        float rotationY = moveRay.localEulerAngles.y;
        // Euler angles read back in 0 to 360, so values over 180 are shifted to negatives to
        // compare with the window; 340 becomes -20.
        if (rotationY > 180)
        {
            rotationY -= 360;
        }

        if (rotationY <= MaxAngle && rotationY >= minAngle)
        {
            isFire = true;
        }
        else
        {
            isFire = false;
        }
    }
}
