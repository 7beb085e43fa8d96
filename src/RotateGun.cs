/*
 * Once the animator's layer-0 state reaches normalizedTime 1, turns target about Y by angle
 * degrees every frame. Otherwise it snaps target back to the rotation captured in Start.
 */
using UnityEngine;

public class RotateGun : MonoBehaviour
{
    public float angle = -20;
    public Transform target;
    public Animator animto;
    Vector3 originAngles;
    // Use this for initialization
    void Start()
    {
        originAngles = target.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        if(animto.GetCurrentAnimatorStateInfo(0).normalizedTime >=1)
        {
            target.eulerAngles = new Vector3(target.eulerAngles.x, target.eulerAngles.y + angle, target.eulerAngles.z);
        }
        else
        {
            target.eulerAngles = originAngles;
        }
    }
}
