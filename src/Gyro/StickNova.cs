/*
 * Freezes nearby gyros: Trigger plays the sound on the owner, spawns a particle that lives 1 s,
 * then puts a FrozenEffect under every collider within radius on the gyro hit mask except the
 * owner, and destroys itself.
 */
using UnityEngine;

namespace Gyro
{
	public class StickNova : MonoBehaviour
	{
		public float radius = 4f;
		public AudioClip triggerSound;
		public FrozenEffect frozenEffectPrefab;
		public GameObject freezeParticlePrefab;
		private GameObject _owner;

		public void Setup(GameObject owner)
		{
			_owner = owner;
		}

		public void Trigger()
		{
			if (triggerSound)
			{
				GyroController gyro = _owner.GetComponent<GyroController>();
				if (gyro)
				{
					gyro.powerUpSource.clip = triggerSound;
					gyro.powerUpSource.Play();
				}
			}

			GameObject particle = Instantiate(freezeParticlePrefab, transform.position, Quaternion.identity);
			Destroy(particle, 1f);
			
			// Check if other gyros are trapped.
			Collider[] collidersHit = Physics.OverlapSphere(transform.position, radius, Layers.Masks.HitGyroMask);
			foreach (Collider collider in collidersHit)
			{
				if (collider.gameObject != _owner)
				{
					ApplyFrozenEffect(collider.gameObject);
				}
			}
			
			Destroy(gameObject);
		}

		private void ApplyFrozenEffect(GameObject go)
		{
			// Parented to the hit object because FrozenEffect finds the GyroController on its
			// parent.
			Instantiate(frozenEffectPrefab, go.transform);
		}
	}
}
