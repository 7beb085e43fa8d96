using UnityEngine;

public class RotateSpinner : MonoBehaviour
{
    public Transform target;
    public float angle;

    // Update is called once per frame
    void Update()
    {
         // Adds angle degrees per frame; the default 0 leaves it still.
         target.localEulerAngles = new Vector3(target.localEulerAngles.x, target.localEulerAngles.y + angle, target.localEulerAngles.z);
     }
}
