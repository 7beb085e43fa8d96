using UnityEngine;

public class RotateVector3Other : MonoBehaviour
{
    public Vector3 vec;
    // Update is called once per frame
    void Update()
    {
        // Turns vec degrees per frame about local axes, so speed follows frame rate.
        transform.Rotate(vec,Space.Self);
    }
}
