/*
 * Coin pickup that removes itself after maxLifeTime seconds unless collected. The first trigger
 * contact from a Player-tagged object adds one to the shared counter, plays the effects, hides the
 * renderer and moves the removal deadline to one second later. Start sets the deadline, Update
 * polls it each frame, and the trigger handler shortens it.
 */
using UnityEngine;

namespace Gyro
{
	/// <summary>
	/// 可收集的金币
	/// </summary>
    public class CollectableCoin : MonoBehaviour
	{
		/// <summary>
		/// 最大生存时间（s）
		/// </summary>
		public float maxLifeTime = 25f;

		/// <summary>
		/// Optional shared counter; when unassigned, collection still plays effects and hides the
		/// coin.
		/// </summary>
		public Fancy.IntVariable collectCount;
		/// <summary>
		/// 金币
		/// </summary>
		public Renderer coinRenderer;
		/// <summary>
		/// 激发粒子特效
		/// </summary>
		public ParticleSystem activeParticles;
		/// <summary>
		/// 主动激发声音
		/// </summary>
		public AudioSource activeAudio;

		private float _cleanupTime;
		/// <summary>
		/// Set on first collection so further trigger contacts during the remaining second do not
		/// count the coin twice.
		/// </summary>
		private bool _collected;

		/// <summary>
		/// 清除自己
		/// </summary>
		public void CleanUp()
		{
			Destroy(gameObject);
		}
        /// <summary>
        /// 初始化开始
        /// </summary>
        void Start () {
			_cleanupTime = Time.time + maxLifeTime;
		}

		void Update() {
			if (Time.time > _cleanupTime) {
				CleanUp();
			}
		}
        /// <summary>
        /// 激活效果
        /// </summary>
		void ApplyActiveEffects()
		{
			if (activeAudio) {
				activeAudio.Play();
			}

			if (activeParticles) {
				ParticleSystem deathParticle = Instantiate(activeParticles, transform.position, Quaternion.identity);
				if (deathParticle) {
					Destroy(deathParticle.gameObject, 2f);
				}
			}
		}

		void OnTriggerEnter(Collider collider)
		{
            //只有玩家的陀螺能收集金币
			if (collider.gameObject.tag == ("Player") && !_collected) {
				if (collectCount) {
					collectCount.ApplyChange(1);
				}

                //应用激活效果
				ApplyActiveEffects();

                //1秒后消失
				_cleanupTime = Time.time + 1f;
                //隐藏
				coinRenderer.enabled = false;
                //已收集
				_collected = true;
			}
		}
	}
}
