/*
 * Pushes other gyros away from its owner. Setup sizes it to initScale and plays the sound on the
 * owner's power-up source; Trigger grows it to finalScale and enables the collider for the 0.3 s
 * before it is destroyed.
 */
using DG.Tweening;
using UnityEngine;

namespace Gyro
{
	// A prickly bubble that bounces gyro around.
	// It has a wind up/ down transition effect when login/logout.
	// Temporary no duration, since pickup duration is too short.
	public class StickBubble : MonoBehaviour
	{
		public float initScale = 3f;
		public float finalScale = 15f;
		public float bounceFactor = 10f;
		public AudioClip sound;

		private Collider _bubbleCollider;
		private GameObject _owner;

		public void Setup(GameObject owner)
		{
			_owner = owner;

			// Effect.
			transform.localScale = new Vector3(initScale, initScale, initScale);

			if (sound)
			{
				GyroController gyro = _owner.GetComponent<GyroController>();
				if (gyro)
				{
					gyro.powerUpSource.clip = sound;
					gyro.powerUpSource.loop = false;
					gyro.powerUpSource.Play();
				}
			}
		}

		public void Trigger()
		{
			transform.DOScale(finalScale, 0.25f);

			_bubbleCollider.enabled = true;

			Destroy(gameObject, 0.3f);
		}
		
		private void Awake()
		{
			_bubbleCollider = GetComponent<Collider>();
			// Disabled until Trigger, so it pushes nothing while it sits under the owner.
			_bubbleCollider.enabled = false;
		}

		private void OnTriggerStay(Collider collider)
		{
			if (collider.gameObject != _owner && collider.gameObject.layer == Layers.Gyro)
			{
				Rigidbody rb = collider.GetComponent<Rigidbody>();
				if (rb)
				{
					Vector3 direction = collider.transform.position - transform.position;
					direction.y = 0;
					Vector3 force = direction.normalized * bounceFactor;
					
					// Clearing velocity and then adding a VelocityChange sets the speed to exactly
					// bounceFactor, straight away from the centre on the horizontal plane; e.g.
					// offset (3, 1, 4) gives velocity (6, 0, 8) with the default 10.
					rb.velocity = Vector3.zero;
					rb.AddForce(force, ForceMode.VelocityChange);
				}
			}
		}
	}
}
