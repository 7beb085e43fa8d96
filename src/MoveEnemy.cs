/*
 * Drives one enemy: after a random 2 to 4 second delay it tweens toward random waypoints from
 * TestSize, picking a new one on arrival. Collisions push it away and pause it for 0.3 seconds.
 * Touching a plane-tagged collider or entering any trigger removes it and calls CheckEnemyNumber,
 * which decrements GameMainUI's enemy count, credits fire_enemy_number when the last hit came from
 * the player, and shows the success window at zero.
 */
using UnityEngine;
using DG.Tweening;
public class MoveEnemy : MonoBehaviour
{
    public float speed;

    public bool isMove;

    private Vector3 Direction;

    /// <summary>
    /// 1 after a hit from the player, 0 after an enemy hit; CheckEnemyNumber reads it to decide
    /// whether a removal counts as a player kill.
    /// </summary>
    private int enemy_or_player;

    private Vector3 tar_vec;
    // Start is called before the first frame update
    void Start()
    {

        enemy_or_player = 0;
        speed = 0.4f;

        Invoke("OnStartMove", Random.Range(2f, 4f));
        // From second 5, every 2 seconds, sets isMove back to true if anything left it false.
        InvokeRepeating("OnCheckMove", 5, 2);
    }

    void OnStartMove()
    {
        isMove = true;
        // list_vec must hold at least 16 points, since Random.Range(0, 16) returns an index from 0
        // to 15.
        tar_vec = TestSize.GetInstance().list_vec[Random.Range(0, 16)];
        Direction = tar_vec - transform.position;
        tar_vec.y = transform.position.y;
        Direction.y = 0f;
    }
    void OnCheckMove()
    {
        if (!isMove)
        {
            isMove = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Enemies stand still while InputManager.isBattle is false, e.g. while FailedUI is shown.
        if (isMove && InputManager.GetInstance().isBattle)
        {
            transform.DOMove(tar_vec, speed, false).SetSpeedBased(true);
            if (Vector3.Distance(tar_vec, transform.position) <= 0.5f)
            {
                tar_vec = TestSize.GetInstance().list_vec[Random.Range(0, 16)];
                Direction = tar_vec - transform.position;
                tar_vec.y = transform.position.y;
                Direction.y = 0f;
            }
        }

    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Player")
        {
            enemy_or_player = 1;
            // This enemy's tweens stop, so the impulse is not overridden; other enemies' delayed
            // calls go on.
            transform.DOKill();
            // Points from the contact toward this enemy; y is zeroed so neither body is pushed up
            // or down.
            Vector3 direction = transform.position - collision.contacts[0].point;
            Direction = direction;
            direction.y = 0;

            
            float force = 3;
            transform.GetComponent<Rigidbody>().AddForce(direction.normalized * force, ForceMode.Impulse);
            // The player gets the opposite direction at 3 * 20 = 60 as a one-frame ForceMode.Force
            // push, while the enemy gets an impulse of 3.
            GameMainUI.GetInstance().player.GetComponent<Rigidbody>().AddForce(-direction.normalized * force * 20, ForceMode.Force);
            isMove = false;
            // Update tweens again 0.3 seconds later, letting the knock-back play out first.
            DOVirtual.DelayedCall(0.3f, delegate
            {
                isMove = true;
            });
            GameObject spark = GameObject.Instantiate(GameMainUI.GetInstance().playerDatas.pengzhuang_huohua);
            spark.transform.position = collision.contacts[0].point;
            GameObject.Destroy(spark, 1);
            VibrationManger.GetInstance().TriggerVibrate();
        }
        else if (collision.collider.tag == "enemy")
        {
            enemy_or_player = 0;
            transform.DOKill();
            Direction = transform.position - collision.contacts[0].point;
            Direction.y = 0f;
            float force = 3;
            transform.GetComponent<Rigidbody>().AddForce(Direction.normalized * force, ForceMode.Impulse);
            isMove = false;
            DOVirtual.DelayedCall(0.3f, delegate
            {
                isMove = true;

            });
            VibrationManger.GetInstance().TriggerVibrate();
            GameObject spark = GameObject.Instantiate(GameMainUI.GetInstance().playerDatas.pengzhuang_huohua);
            spark.transform.position = collision.contacts[0].point;
            GameObject.Destroy(spark, 1);
        }
        else if (collision.collider.tag == "plane")
        {
            // The flag is reset before counting, so a plane contact never adds to
            // fire_enemy_number.
            enemy_or_player = 0;
            gameObject.SetActive(false);
            isMove = false;
            CheckEnemyNumber();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Disabling the sphere collider stops further contacts through it. The enemy is counted at
        // once but stays active 0.5 seconds while the impulse away from the world origin plays.
        GetComponent<SphereCollider>().enabled = false;
        transform.DOKill();
        Direction = transform.position - Vector3.zero;
        Direction.y = 0f;
        float force = 1.5f;
        transform.GetComponent<Rigidbody>().AddForce(Direction.normalized * force, ForceMode.Impulse);
        isMove = false;
        DOVirtual.DelayedCall(0.5f, delegate
        {
            gameObject.SetActive(false);
        });
        CheckEnemyNumber();
    }
    void CheckEnemyNumber()
    {
        GameMainUI.GetInstance().enemy_total_number -= 1;
        if (enemy_or_player == 1)
        {
            GameMainUI.GetInstance().fire_enemy_number += 1;
        }
        // At 0 or below, the victory effect is parented to the player, and the success window is
        // created on first use and then shown.
        if (GameMainUI.GetInstance().enemy_total_number <= 0)
        {
            GameObject winEffect = GameObject.Instantiate(GameMainUI.GetInstance().playerDatas.shengli);
            winEffect.transform.SetParent(GameMainUI.GetInstance().player.transform);
            if (GameMainUI.gcom_successui == null)
            {
                GameMainUI.gcom_successui = new SuccessUI();
            }
            GameMainUI.gcom_successui.Show();
        }
    }
}
