/*
 * On each press of C, moves this object one frame's step along backward plus a Z offset of
 * −yaw/90. The yaw is moveRay's local yaw mapped to −180..180, so a yaw of 45 gives −0.5.
 */
using UnityEngine;

public class FunYanLiMove : MonoBehaviour
{
    public float speed = 50;
    public Transform moveRay;
    public Vector3 dir = new Vector3(0,0,-1);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            float yaw = moveRay.localEulerAngles.y;
            if (yaw > 180)
            {
                yaw -= 360;
            }
            dir.z = -yaw / 90;

            var dirN = -transform.forward + dir;
            transform.Translate(dirN * speed * Time.deltaTime);
        }
    }
}
