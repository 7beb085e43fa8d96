/*
 * Multiplies the gyro's drag power, max torque and top speed by powerupScale while active and
 * divides them back on end; e.g. top speed 10 becomes 20, then 10 again.
 */
using System;
using UnityEngine;

namespace Gyro
{
	/// <summary>
	/// Largely improves gyro speed and drag.
	/// </summary>
	public class Reinforce : Pickup
	{
		public float powerupScale = 2f;

		public override void Started(GyroController gyro, Action<Pickup> onEndCallback)
		{
			base.Started(gyro, onEndCallback);

			gyro.movement.dragPower *= powerupScale;
			gyro.movement.maxTorque *= powerupScale;
			gyro.movement.topSpeed *= powerupScale;

			// Keeps the activation sound from base.Started repeating until Ended.
			m_ActiveGyro.powerUpSource.loop = true;
		}

		public override void Ended()
		{
			base.Ended();

			m_ActiveGyro.movement.dragPower /= powerupScale;
			m_ActiveGyro.movement.maxTorque /= powerupScale;
			m_ActiveGyro.movement.topSpeed /= powerupScale;

			m_ActiveGyro.powerUpSource.loop = false;
		}
	}
}
