using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 物体向自定义的方向旋转
/// </summary>
public class RotateVector3 : MonoBehaviour
{
    public Vector3 vec;

    // Update is called once per frame
    void Update()
    {
        // Spins on world axes in the Battle scene and on local axes elsewhere. vec is degrees per
        // frame, with no deltaTime scaling.
        if (SceneManager.GetActiveScene().name == "Battle")
        {
            transform.Rotate(vec, Space.World);
        }
        else
        {
            transform.Rotate(vec, Space.Self);
        }
    }
}
