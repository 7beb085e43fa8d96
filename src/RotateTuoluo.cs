using UnityEngine;

public class RotateTuoluo : MonoBehaviour
{
    public float angle = -20;
    public Transform target;

    // Update is called once per frame
    void Update()
    {
        // Adds angle per frame, not per second: -20 at 60 fps is 1200 degrees per second.
        target.localEulerAngles = new Vector3(target.localEulerAngles.x, target.localEulerAngles.y + angle, target.localEulerAngles.z);
    }
}
