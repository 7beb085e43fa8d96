using UnityEngine;

public class Rotate : MonoBehaviour
{

    /// <summary>
    /// Keeps its own angle rather than reading eulerAngles back, because Unity may hand that back
    /// in a different but equivalent form.
    /// </summary>
    private Vector3 angle;

    // Use this for initialization
    private void Start()
    {
        angle = transform.eulerAngles;
    }
	
    // Update is called once per frame
    private void Update()
    {
        // Turns 100 degrees per second around Y, at any frame rate.
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
    }
}
