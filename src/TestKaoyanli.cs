/*
 * Plays one shot outcome. On a win, StartShoot enables two animators with a 1-based index and
 * shows successObj after 1.2 s. On a loss, Update moves the object backward with a yaw-based Z
 * offset, and failObj appears after 1 s, which also stops the motion. Hide disables the animators,
 * deactivates the object, restores its pose and sets FunKaoYanLiMgr.isPingPong back to true.
 */
using UnityEngine;

public class TestKaoyanli : MonoBehaviour
{
    public GameObject target;
    bool isMove;
    public GameObject effectHuohua;

    Vector3 orginPos;
    Vector3 orginRos;
    bool isWinPane;
    public float speed = 10;
    public float speedFail = 50;
    public Vector3[] targetPoss;
    public Transform moveRayFail;
    public Vector3 dirFail = new Vector3(0,0,-1);
    public float strengeth = 200;
    public Animator anim1;
    public Animator anim2;

    public GameObject successObj;
    public GameObject failObj;

    // Use this for initialization
    void Start()
    {
        orginRos = transform.localEulerAngles;
        orginPos = transform.localPosition;
    }

    public void StartShoot(bool isWin , int randomPos)
    {
        isWinPane = isWin;
        // The start position is re-captured on each shot, so Hide returns the object to where the
        // latest shot began.
        orginPos = transform.localPosition;
        FunKaoYanLiMgr.isPingPong = false;
        effectHuohua.SetActive(false);
        if (isWinPane)
        {
            AnimationState(randomPos);
            // The return skips the 1-second Invoke because AnimationState schedules its own, 1.2 s
            // later.
            return;
        }
        else
        {
            isMove = true;
        }

        Invoke("ShowSuccessPanel", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isMove) return;

        // The yaw is mapped to −180..180, so 270 becomes −90 and gives dirFail.z of 1.
        var angleY = moveRayFail.localEulerAngles.y;
        if (angleY > 180)
        {
            angleY -= 360;
        }
        dirFail.z = -angleY / 90;

        var dirN = -transform.forward + dirFail;

        transform.Translate(dirN * speedFail * Time.deltaTime);
    }

    /// <summary>
    /// 动画播放
    /// </summary>
    /// <param name="animIdx"></param>
    public void AnimationState(int animIdx)
    {
        anim1.enabled = true;
        anim2.enabled = true;
        // The index is shifted by one, so randomPos 0 sets both parameters to 1.
        anim1.SetInteger("point", animIdx+1);
        anim2.SetInteger("pointto", animIdx+1);
        Invoke("ShowSuccessPanel", 1.2f);
    }

    void CreateBoom(Vector3 point)
    {
       
        Invoke("ShowSuccessPanel", 1.2f);
    }

    void ShowSuccessPanel()
    {
        // isWinPane is read when the Invoke fires, so a newer StartShoot before then decides which
        // panel appears.
        if (isWinPane)
        {
            successObj.SetActive(true);
        }
        else
        {
            isMove = false;
            failObj.SetActive(true);
        }
    }

    public void Hide()
    {
        anim1.enabled = false;
        anim2.enabled = false;
        gameObject.SetActive(false);
        transform.localPosition = orginPos;
        transform.localEulerAngles = orginRos;
        effectHuohua.SetActive(false);
        // This reverses the false set in StartShoot.
        FunKaoYanLiMgr.isPingPong = true;

    }
}
