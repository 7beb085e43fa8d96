using UnityEngine;
/// <summary>
/// 物体自动往前移动
/// </summary>
public class SpeedMove : MonoBehaviour
{


    // Update is called once per frame
    void Update()
    {
        // Moves 1 unit per second along the object's own forward axis.
        transform.Translate(new Vector3(0, 0, 1 * Time.deltaTime));
    }
}
