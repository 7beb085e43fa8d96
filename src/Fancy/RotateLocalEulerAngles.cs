using UnityEngine;

namespace Fancy
{
    /// <summary>
    /// Spins the object about its local y axis.
    /// </summary>
    public class RotateLocalEulerAngles : MonoBehaviour
    {
        public float rotateSpeed = 180f;    // Degrees per second; negative turns the other way.

        private void Update()
        {
            transform.Rotate(new Vector3(0f, rotateSpeed * Time.deltaTime, 0f));
        }
    }
}
