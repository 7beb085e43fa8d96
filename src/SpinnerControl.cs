/*
 * Runs a swipe-to-spin game on a Rigidbody2D: each mouse release adds torque in proportion to
 * swipe length and uses one of maxSpins swipes. Update adds up the angle the object's y-flattened
 * right vector turns each frame into a turn count. It also tracks the best count, saved in
 * PlayerPrefs under funmaxjieya, and derives a speed value that drives the RotateSpinner and an
 * effect. When swipes run out or the spinner slows after use, the round ends and EndSpinning
 * brakes and stores the best count. ReStartGame and HidePanel reset the round. Many fields are
 * static, so all instances share them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerControl : MonoBehaviour
{
    [Header("Managers")]

    public float speedCoef;
    public int maxSpins;
    int maxQuanshu;

    public GameObject EndSpinningButton, swipeLeftText, finishText;
    /// <summary>
    /// angularVelocity holds the rigidbody's angular velocity divided by 5, and is updated only
    /// while that velocity is positive.
    /// </summary>
    public static int angularVelocity, speedUpgradeCoef;
    float angularDrag;
    public static int swipesLeft;
    public Text quanshuText;
    public static int spinCounter, bestSpinAmount;
    public static bool canSpin = false;
    public static bool isTanChu = true;
    Vector2 initialPos, finalPos, refVelocityForSmoothDamp;
    float force;

    Rigidbody2D thisRigidbody;

    public GameObject effectObj;

    public static bool gameoverSet = false;
    [Header("Spin Counter Variables")]
    float totalRotation;
    Vector3 lastPoint;
    /// <summary>
    /// Whole turns from the accumulated angle; 725 degrees gives 2.
    /// </summary>
    public int nrOfRotations { get { return (int)(totalRotation / 360); } }

    public RotateSpinner rotateSpiner;
    public Text yestext;
    public Text maxQuanshuTxt;

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        angularDrag = thisRigidbody.angularDrag;
        swipesLeft = maxSpins;
        canSpin = true;

        maxQuanshu = PlayerPrefs.GetInt("funmaxjieya", 0);
        maxQuanshuTxt.text = maxQuanshu.ToString();

        lastPoint = transform.TransformDirection(Vector3.right);
        // y is zeroed here and in Update, so both vectors compared by the angle step have y equal
        // to zero.
        lastPoint.y = 0f;
        spinCounter = 0;

        gameoverSet = false;
        swipeLeftText.GetComponent<Text>().text = swipesLeft.ToString();
    }

    void Update()
    {
        // While gameoverSet holds, EndSpinning runs every frame, reapplying the brake and the
        // best-count save.
        if (gameoverSet)
        {
            swipeLeftText.SetActive(false);
            EndSpinning();
        }
        else
        {
            if (swipesLeft > 0)
            {
                swipeLeftText.SetActive(true);
            }
        }

        // quanshu
        Vector3 rightNow = transform.TransformDirection(Vector3.right);

        rightNow.y = 0f;

        float angle = Vector3.Angle(lastPoint, rightNow);

        Vector3 cross = Vector3.Cross(lastPoint, rightNow);
        // Vector3.Angle is unsigned; the sign of the cross product's y decides whether this step
        // is added or subtracted.
        if (cross.y < 0)
        {
            angle = -angle;
        }

        totalRotation += angle;

        lastPoint = rightNow;

        spinCounter = nrOfRotations;

        // maxQuanshu keeps the best count in memory; only EndSpinning writes it to PlayerPrefs.
        if (spinCounter > maxQuanshu)
        {
            maxQuanshu = spinCounter;
        }

        quanshuText.text = spinCounter.ToString();

        if (thisRigidbody.angularVelocity > 0f)
        {
            // Cast, then integer division: 437.9 becomes 437, then 87.
            angularVelocity = (int)thisRigidbody.angularVelocity / 5;
        }

        /// this is endgame
        if (swipesLeft == 0 || (swipesLeft < maxSpins && angularVelocity < 5 && spinCounter > 1))
        {
            // The round ends when every swipe is used, or when at least one swipe was made, the
            // speed value is under 5 and more than one turn was counted. A speed value under 5
            // also calls ResetAll, which sets gameoverSet and refills the swipes.
            swipeLeftText.SetActive(false);
            finishText.SetActive(true);
            canSpin = false;

            if (angularVelocity < 5)
            {
                ResetAll();
            }
        }

        if (canSpin)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Press stores the start point; release measures the swipe length in screen pixels
                // as the force and spins.
                initialPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
            }
            else if (Input.GetMouseButtonUp(0))
            {
                finalPos = Input.mousePosition;
                force = Vector2.Distance(initialPos, finalPos);
                Spin();
            }
        }

        yestext.text = angularVelocity + " /min";
        // Speed values 2 to 9 are forced to 1, because integer division by 10 would give 0;
        // otherwise 87 gives 8.
        if (angularVelocity < 10 && angularVelocity > 1)
        {
            rotateSpiner.angle = 1;
        }
        else
        {
            rotateSpiner.angle = (angularVelocity / 10);
        }

        // The effect shows at speed values above 80, which means a rigidbody angular velocity of
        // 405 or more.
        effectObj.SetActive(angularVelocity > 80);
    }

    public void Init()
    {
        swipesLeft = maxSpins;
        canSpin = true;
        isTanChu = true;
    }

    public void ResetAll()
    {
        gameoverSet = true;
        ResetSwipesLeft();
    }

    void Spin()
    {
        float speedUpgrade = 1;
        // speedUpgrade is fixed at 1, so the torque is the swipe length times speedCoef plus 1/70.
        float velocity = speedCoef + (speedUpgrade / 70);
        float angularDragCoef = 3f;
        // Drag is set to 97 percent of the drag read in Start, not compounded per swipe, with a
        // floor of 0.05: 1 gives 0.97, and 0.04 gives 0.05.
        float currentangularDrag = angularDrag * (1 - angularDragCoef / 100) > 0.05f ? angularDrag * (1 - angularDragCoef / 100) : 0.05f;
        thisRigidbody.angularDrag = currentangularDrag;
        thisRigidbody.AddTorque(force * velocity);
        swipesLeft--;
        swipeLeftText.GetComponent<Text>().text = swipesLeft.ToString();
    }

    public void ResetSwipesLeft()
    {
        swipesLeft = maxSpins;
    }

    public void EndSpinning()
    {
        // A drag of 50 brakes the spinner; Spin sets the low drag again on the next swipe.
        thisRigidbody.angularDrag = 50;

        if (isTanChu)
        {
            EndSpinningButton.SetActive(true);
        }

        if (maxQuanshu > PlayerPrefs.GetInt("funmaxjieya", 0))
        {
            PlayerPrefs.SetInt("funmaxjieya", maxQuanshu);
            maxQuanshuTxt.text = maxQuanshu.ToString();
        }
    }

    public void ReStartGame(bool isAD)
    {
        // Both paths restart the round; they differ only in the arguments passed to
        // MagicDataMgr.SetAdCoin.
        if (isAD)
        {
            MagicDataMgr.instance.SetAdCoin(40,false);
            RestartAllGames();
        }
        else
        {
            MagicDataMgr.instance.SetAdCoin(20, true);
            RestartAllGames();
        }
    }

    void RestartAllGames()
    {
        finishText.SetActive(false);
        // canSpin is not set here; Invoke turns input back on 0.5 seconds later.
        Invoke("EnableSpinningAfterSomeTime", 0.5f);
        EndSpinningButton.SetActive(false);
        gameoverSet = false;
        // Clearing totalRotation zeroes the turn count on the next Update, while maxQuanshu keeps
        // the best.
        totalRotation = 0f;
        swipesLeft = maxSpins;
        swipeLeftText.GetComponent<Text>().text = swipesLeft.ToString();
    }

    public void HidePanel()
    {
        // Clearing isTanChu keeps EndSpinning from showing the end button until Init sets it
        // again.
        isTanChu = false;
        angularVelocity = 0;
        RestartAllGames();
    }

    void EnableSpinningAfterSomeTime()
    {
        canSpin = true;
    }

  
}
