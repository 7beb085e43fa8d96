/*
 * Plays a shrinking light circle before a pickup appears: while it runs the collider is off and
 * the item shape hidden, so the pickup cannot be collected until the circle has finished.
 */
using System.Collections;
using UnityEngine;

namespace Gyro
{
	// Make the pickup spawn with an effect.
	[RequireComponent(typeof(Collider))]
	public class PickupSpawnEffect : MonoBehaviour
	{
		public bool spawnOnStart = true;		// Start effect on start.
		public Transform lightCircle;
		public Transform itemShape;
		public Vector3 startCircleScale = new Vector3(30f, 30f, 30f);
		public Vector3 endCircleScale = Vector3.one;
		public float circleTime = 2f;

		public void PlaySpawnEffect()
		{
			StartCoroutine(DoSpawn());
		}

		private IEnumerator DoSpawn()
		{
			Collider collider = GetComponent<Collider>();
			collider.enabled = false;

			itemShape.gameObject.SetActive(false);
			lightCircle.gameObject.SetActive(true);

			var scale = startCircleScale;
			// Linear shrink over circleTime seconds; e.g. 30 to 1 in 2 s is 14.5 units per second.
			// Only the x component ends the loop.
			var scaleSpeed = (startCircleScale - endCircleScale) / circleTime;

			while (scale.x > endCircleScale.x)
			{
				lightCircle.localScale = scale;
				scale -= scaleSpeed * Time.deltaTime;

				yield return null;
			}

			lightCircle.gameObject.SetActive(false);
			itemShape.gameObject.SetActive(true);

			collider.enabled = true;
		}

		private void Start()
		{
			if (spawnOnStart)
			{
				PlaySpawnEffect();
			}
		}
	}
}
