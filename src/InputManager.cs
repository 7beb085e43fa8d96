/*
 * Drag-to-move control for the player, reached through a static instance set in Awake. While
 * isBattle is true, Update records where the left button went down, moves GameMainUI's player
 * along the drag direction on each held frame, and on release applies one push force along the
 * last direction. Other scripts toggle isBattle to start or stop this.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private static InputManager instance;
    private Vector3 startPosition;

    public float speed;
    public Vector3 Direction;
    float move_speed;


    /// <summary>
    /// MoveEnemy also reads this, so clearing it freezes enemies as well as player input.
    /// </summary>
    public bool isBattle;

    public static InputManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        isBattle = false;
        Direction = Vector3.zero;
        move_speed = 0f;
        speed = 6;
    }

    // Update is called once per frame
    void Update()
    {
        if (isBattle)
        {
            if (Input.GetMouseButtonDown(0))
            {
                startPosition = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                Vector3 direction = Input.mousePosition - startPosition;
                // Screen drag maps onto the ground plane: screen x becomes world x and screen y
                // becomes world z.
                Direction = new Vector3(direction.x, 0, direction.y);
                move_speed = speed;
                // Drags shorter than 0.1 pixels are ignored; the direction is normalized, so the
                // player moves 2 units per second along its own axes whatever the drag length.
                if (Vector3.Distance(Direction, Vector3.zero) > 0.1f)
                {
                    GameMainUI.GetInstance().player.transform.Translate(Direction.normalized * Time.deltaTime * 2);
                }

            }
            else if (Input.GetMouseButtonUp(0))
            {
                // With the default speed of 6, release force is Direction.normalized * 6 * 1.5 =
                // 9, applied as ForceMode.Force during a single frame.
                GameMainUI.GetInstance().player.GetComponent<Rigidbody>().AddForce(Direction.normalized * move_speed * 1.5f, ForceMode.Force);
            }
        }
    }

    void OnInputPhone()
    {
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            startPosition = Input.GetTouch(0).deltaPosition;
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            Vector3 direction = (Vector3)Input.GetTouch(0).deltaPosition - startPosition;
            Direction = new Vector3(direction.x, 0, direction.y);
            move_speed = speed;
            if (Vector3.Distance(Direction, Vector3.zero) > 0.2f)
            {
                GameMainUI.GetInstance().player.GetComponent<Rigidbody>().AddForce(Direction.normalized * move_speed, ForceMode.Acceleration);
            }

        }
        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            GameMainUI.GetInstance().player.GetComponent<Rigidbody>().AddForce(Direction.normalized * move_speed * 1.5f, ForceMode.Force);
        }
    }
}
