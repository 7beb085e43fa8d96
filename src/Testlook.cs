/*
 * Homing mover that turns toward the Player-tagged object and flies forward along its facing.
 * Rotation slerps toward the target each frame; any collision stops forward motion, tweens the
 * object 2 units away from the contact point over 0.3 seconds, then chasing resumes.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 子弹追踪敌人
/// </summary>
public class Testlook : MonoBehaviour
{
    public Transform target;
    public int moveSpeed;
    public int rotateSpeed;

    private Transform mytransform;
    public bool isCllision;
    void Awake()
    {
        mytransform = transform;
    }
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        target = player.transform;
    }

    // Update is called once per frame
    void Update()
    {
        Debug.DrawLine(target.position, transform.position, Color.yellow);
        Vector3 toTarget = target.position - mytransform.position;
        // Blend factor is rotateSpeed * deltaTime: with 5 at 60 fps it is about 0.083, closing
        // roughly 8% of the remaining angle per frame.
        mytransform.rotation = Quaternion.Slerp(mytransform.rotation, Quaternion.LookRotation(toTarget), rotateSpeed * Time.deltaTime);
        if (!isCllision)
        {
            mytransform.position += mytransform.forward * moveSpeed * Time.deltaTime;
        }

    }

    private void OnCollisionEnter(Collision other)
    {
        Vector3 dir = transform.position - other.contacts[0].point;
        isCllision = true;
        dir = transform.position + dir.normalized * 2;
        Debug.Log("*******other***************" + dir);
        transform.DOMove(dir, 0.3f).OnComplete(() =>
          {
              isCllision = false;
          });
    }
}
