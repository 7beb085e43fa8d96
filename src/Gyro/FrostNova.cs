/*
 * Pickup that puts a StickNova under the gyro's foot when started and fires it when the pickup
 * ends; with no novaPrefab only the base effects run.
 */
using System;
using UnityEngine;

namespace Gyro
{
	public class FrostNova : Pickup
	{
		public StickNova novaPrefab;
		private StickNova stickNova;

		public override void Started(GyroController gyro, Action<Pickup> onEndCallback)
		{
			base.Started(gyro, onEndCallback);

			if (novaPrefab)
			{
				stickNova = Instantiate(novaPrefab, gyro.foot);
				stickNova.Setup(gyro.gameObject);
			}
		}

		public override void Ended()
		{
			base.Ended();

			if (stickNova)
			{
				stickNova.Trigger();
			}
		}
	}
}
