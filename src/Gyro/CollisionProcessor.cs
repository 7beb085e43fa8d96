/*
 * Pushes this rigidbody away from any gyro or obstacle it hits, with a strength read from the
 * other object's CollisionProperty. On the Player-tagged gyro it also plays a quiet hit sound.
 * Start caches the rigidbody and, for the player only, adds a non-looping AudioSource that the
 * collision handler later plays.
 */
using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// 碰撞处理
    /// </summary>
    public class CollisionProcessor : MonoBehaviour
    {
        /// <summary>
        /// 碰撞声音
        /// </summary>
        public AudioClip hitSound;

        /// <summary>
        /// 刚体
        /// </summary>
        private Rigidbody _rigidbody;
        private AudioSource _audioSource;

        void Start()
        {
            _rigidbody = GetComponent<Rigidbody>();
            //碰撞发生的声音，需要是自己的陀螺才可以设置
            if (hitSound && gameObject.tag == "Player")
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
                _audioSource.loop = false;
                _audioSource.playOnAwake = false;
                _audioSource.clip = hitSound;
                _audioSource.volume = 0.2f;
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            GameObject contactParent = collision.gameObject;
            //是碰撞层则计算碰撞属性
            if (contactParent.layer == Layers.Gyro || contactParent.layer == Layers.Obstacle)
            {
                //计算碰撞属性
                CollisionProperty targetProperty = contactParent.GetComponent<CollisionProperty>();
                if (targetProperty)
                {
                    //碰撞冲击力
                    float contactForce = targetProperty.bounceScale.Value;
                    // The direction runs from the first contact point toward this object's centre.
                    // For example, contact at (1,0,0) with this object at (0,0,0) gives (-1,0,0),
                    // so the push is away from the hit. Normalizing makes the impulse size equal
                    // the bounce scale alone.
                    Vector3 hitForce = transform.position - collision.contacts[0].point;
                    //施加在自己身上的力，因为y轴不进行施加，所以y轴为0
                    hitForce.y = 0f;
                    //给刚体施加冲击力
                    _rigidbody.AddForce(hitForce.normalized * contactForce, ForceMode.Impulse);
                }
                //播放碰撞时的声音
                if (_audioSource)
                {
                    // Plays for every gyro or obstacle hit, even when the other object has no
                    // CollisionProperty and no force is applied.
                    _audioSource.Play();
                }
            }
        }
    }
}
