using UnityEngine;

namespace Gyro
{
	/// <summary>
	/// A field that gyro passes through, objects with rigidbody will receive a gentle push.
	/// </summary>
	[RequireComponent(typeof(Collider))]
	public class ForceField : MonoBehaviour
	{
		public Vector3 forceDirection = Vector3.zero;
		public float forceStrength = 1f;

		private void OnTriggerStay(Collider other)
		{
			if (other.gameObject.layer == Layers.Gyro && other.attachedRigidbody != null)
			{
				other.attachedRigidbody.AddForce(forceDirection * forceStrength, ForceMode.Impulse);
			}
		}
	}
	
}
