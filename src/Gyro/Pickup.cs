using System;
using UnityEngine;

namespace Gyro
{
	public abstract class Pickup : MonoBehaviour
	{
		[SerializeField]
		protected PickupType pickupType;		// For UI display.

		public float duration;					// How long the pickup will last. 
		public AudioClip activatedSound;
		public ParticleSystem activatedParticle;

		protected bool m_Active = true;			// True if pickup is still active. Default = true.
		protected GyroController m_ActiveGyro;	// Gyro who activates it. 
		protected float m_SinceStart;			// Time passed since gyro picked it up.
		protected ParticleSystem m_ParticleSpawned;
		protected Action<Pickup> m_OnEndCallback;

		public bool active
		{
			get { return m_Active; }
		}

		public float timeActive
		{
			get { return m_SinceStart; }
		}

		public bool started
		{
			get { return m_ActiveGyro != null; }
		}

		public string GetPickupName()
		{
			return pickupType.pickupName;
		}

		public PickupType GetPickupType()
		{
			return pickupType;
		}

		public void ResetTime()
		{
			m_SinceStart = 0;
		}

		public void Deactivate()
		{
			m_Active = false;
		}
		
		// Destroy the pickup item.
		public void CleanUp()
		{
			Destroy(gameObject);
		}

		public virtual void Started(GyroController gyro, Action<Pickup> onEndCallback)
		{
			m_SinceStart = 0f;
			m_ActiveGyro = gyro;

			// Trigger effect
			if (activatedSound != null)
			{
				m_ActiveGyro.powerUpSource.clip = activatedSound;
				m_ActiveGyro.powerUpSource.Play();
			}

			if (activatedParticle != null)
			{
				m_ParticleSpawned = Instantiate(activatedParticle);
				
				if (!m_ParticleSpawned.main.loop)
				{
					Destroy(m_ParticleSpawned.gameObject, m_ParticleSpawned.main.duration);
				}

				m_ParticleSpawned.transform.SetParent(gyro.particleRoot);
				m_ParticleSpawned.transform.localPosition = activatedParticle.transform.position;
			}

			m_OnEndCallback = onEndCallback;
		}

		public virtual void Tick()
		{
			if (m_ActiveGyro != null)
			{
				m_SinceStart += Time.deltaTime;

				if (m_SinceStart >= duration)
				{
					m_Active = false;
				}
			}
		}

		public virtual void Ended()
		{
			if (m_ParticleSpawned != null)
			{
				if (activatedParticle.main.loop)
				{
					Destroy(m_ParticleSpawned.gameObject);
				}
			}

			if (activatedSound != null && m_ActiveGyro.powerUpSource.clip == activatedSound)
			{
				// If the powerup sound is still on, stop it.
				// If a pickup trigger another and changed the sound before, let the latter one end it.
				m_ActiveGyro.powerUpSource.Stop();
			}

			if (m_OnEndCallback != null)
			{
				m_OnEndCallback(this);
				m_OnEndCallback = null;
			}
		}

		private void OnTriggerEnter(Collider collider)
		{
			if (collider.gameObject.layer == Layers.Gyro)
			{
				GyroController gyro = collider.GetComponent<GyroController>();
				if (gyro)
				{
					gyro.UsePickup(this);
				}
			}
		}
	}
}
