using UnityEngine;
public class PlayerCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Matches by object name "Cube", not by tag. The top is pushed away horizontally with an
        // impulse of 5.
        if (collision.collider.name == "Cube")
        {
            Debug.Log(" collision99 ==" + collision.contacts[0].point + "     " + transform.position);
            Vector3 direction = transform.position - collision.contacts[0].point;
            direction.y = 0;
            float speed = 5;
            transform.GetComponent<Rigidbody>().AddForce(direction.normalized * speed, ForceMode.Impulse);
        }
    }


}
