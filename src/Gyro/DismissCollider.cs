using UnityEngine;

namespace Gyro
{
	/// <summary>
	/// A collder used to destroy gyro on touch. Give a nice particle effect on destroy.
	/// Used on bottom of play grid.
	/// </summary>
	public class DismissCollider : MonoBehaviour
	{
		public GameObject particlePrefab;
		public float particleDuration = 2f;

		private void OnCollisionEnter(Collision collision)
		{
			if (collision.gameObject.layer == Layers.Gyro)
			{
				Destroy(Instantiate(particlePrefab, transform.position, Quaternion.identity), particleDuration);

				Destroy(collision.gameObject);
			}
		}
	}
}
