using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The speed game: while a round is on (firstSpeed), shaking the phone spins the top up. Each shake
/// (a sudden change of Input.acceleration) adds speed, the speed falls off over time, and maxCount
/// keeps the best speed. The round clock starts at the first shake; when it runs out the speed panel
/// settles the round (SPeedGunPanel.AgainShowModel).
/// </summary>
public class ShakePhone : MonoBehaviour
{
    public Text cishuText;
    public bool firstSpeed;
    public bool isStartt;
    public float allTime;
    public int count;
    public int maxCount;

    public float roundTime = 10f;
    // Change of acceleration, in g, that counts as a shake.
    public float shakeThreshold = 1.5f;
    public float speedPerShake = 100f;
    public float slowDownPerSecond = 200f;

    Vector3 lastAcceleration;
    float speed;

    void Update()
    {
        Vector3 acceleration = Input.acceleration;
        bool shaken = (acceleration - lastAcceleration).magnitude > shakeThreshold;
        lastAcceleration = acceleration;
        if (!firstSpeed)
        {
            return;
        }
        if (shaken)
        {
            if (!isStartt)
            {
                isStartt = true;
                speed = 0f;
            }
            speed += speedPerShake;
        }
        if (!isStartt)
        {
            return;
        }
        allTime += Time.deltaTime;
        speed = Math.Max(0f, speed - slowDownPerSecond * Time.deltaTime);
        count = (int)Math.Round(speed);
        maxCount = Math.Max(maxCount, count);
        cishuText.text = "当前转速:" + count;
        if (allTime >= roundTime)
        {
            MagicDataMgr.instance.speedPanel.AgainShowModel();
        }
    }
}
