using System;
using UnityEngine;

namespace Gyro
{
	/// <summary>
	/// A peckish bubble that pushes a gyro away.
	/// Placed under gyro.
	/// </summary>
	public class DelayBubble : Pickup
	{
		public StickBubble bubblePrefab;	// Logic and effect here.
		private StickBubble stickBubble;		// Instantiated bubble of gyro.

		public override void Started(GyroController gyro, Action<Pickup> onEndCallback)
		{
			base.Started(gyro, onEndCallback);

			// Spawn bubble on gyro.
			if (bubblePrefab)
			{
				stickBubble = Instantiate(bubblePrefab, gyro.monsterAnchor);
				stickBubble.Setup(gyro.gameObject);
			}
		}

		public override void Ended()
		{
			base.Ended();

			// Activate bubble.
			if (stickBubble)
			{
				stickBubble.Trigger();
			}
		}
	}
}
