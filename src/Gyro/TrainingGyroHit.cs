using Fancy;
using UnityEngine;

namespace Gyro
{
	/// <summary>
	/// Make a call when gyro hit it.
	/// </summary>
	public class TrainingGyroHit : MonoBehaviour
	{
		public GameEvent gyroHitEvent;

		private void OnCollisionEnter(Collision collision)
		{
			if (collision.gameObject.layer == Layers.Gyro)
			{
				gyroHitEvent.Raise();
			}
		}
	}

}
