/*
 * After StartShoot, moves this object toward target's local position at speed units per second and
 * grows its scale by 1.2 per second. ResetPos stops the motion, resets scale and growth, and
 * returns the object to the AwakPos position if one was given, otherwise to the local position
 * from Start.
 */
using UnityEngine;

public class Run : MonoBehaviour
{
    public float speed = 10;
    public Transform target;
    bool move = false;
    Vector3 originPos;
    bool isAwake;
    Vector3 awakePos;
    // Use this for initialization
    void Start()
    {
        originPos = transform.localPosition;
    }

    public void StartShoot(Transform shootTarget)
    {
        target = shootTarget;
        move = true;
    }

    public void ResetPos()
    {
        move = false;
        value = 0;
        transform.localScale = Vector3.one;
        if (isAwake)
        {
            transform.localPosition = awakePos;
        }
        else
        {
            transform.localPosition = originPos;
        }

    }

    public void AwakPos(Vector3 pos)
    {
        // Nothing shown clears isAwake, so once set, every later ResetPos uses awakePos.
        isAwake = true;
        awakePos = pos;
    }

    public void StopToyRun()
    {
        move = false;
    }

    float value =0;

    // Update is called once per frame
    void Update()
    {
        if (!move) return;
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target.localPosition,speed * Time.deltaTime);
        // The check comes before the growth, so scale stops just past 2, about 0.83 seconds in at
        // 1.2 per second.
        if (transform.localScale.x <= 2)
        {
            transform.localScale = Vector3.one + Vector3.one * (value += Time.deltaTime* 1.2f);
        }

    }
}
