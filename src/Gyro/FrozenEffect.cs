using Fancy;
using UnityEngine;

namespace Gyro
{
	/// <summary>
	/// This script is sort of a bridge between gyro and game's logic.
	/// "How long can player be frozen" and "If player get hurt" questions are answered here.
	/// </summary>
	public class FrozenEffect : MonoBehaviour
	{
		public float frozenTime = 5f;   // How long the effect lasts.
		public float maxUnfreezeProportion = 0.4f;  // All unfrozen attempt may shorten frozenTime with this percent.
		public int maxUnfreezeCount = 10; // Maximum unfrozen attempts.
		
		public GameEvent playerFrozenStartEvent;
		public GameEvent playerFrozenEndEvent;

		private GyroController gyroController;  // May be null.

		private bool isFrozen;      // If the gyro is now frozen.
		private float frozenFinishTime;

		private int unfreezeCount;

		public void UnfreezeALittleBit()
		{
			if (unfreezeCount < maxUnfreezeCount)
			{
				unfreezeCount += 1;

				// Reduce freeze time.
				float unfrozenTime = frozenTime * maxUnfreezeProportion / maxUnfreezeCount;
				frozenFinishTime -= unfrozenTime;
			}
		}

		private void StartFrozen()
		{
			frozenFinishTime = Time.time + frozenTime;

			SetFrozen(true);

			if (IsPlayer())
			{
				playerFrozenStartEvent.Raise();
			}
		}

		private void EndFrozen()
		{
			SetFrozen(false);
			
			if (IsPlayer())
			{
				playerFrozenEndEvent.Raise();
			}

			Destroy(gameObject);
		}

		private bool IsPlayer()
		{
			return transform.parent.CompareTag("Player");
		}

		private void SetFrozen(bool frozen)
		{
			isFrozen = frozen;
			
			if (gyroController)
			{
				bool enableControl = !frozen;
				gyroController.SetControlEnabled(enableControl);
				gyroController.SetStill(frozen);
			}
		}

		private void AddUnfreezeController()
		{
			UnfreezeController unfreezeController = gameObject.AddComponent<UnfreezeController>();

			if (unfreezeController && gyroController)
			{
				unfreezeController.SetupEffect(this, gyroController.playerState);
			}
		}

		private void Start()
		{
			gyroController = transform.parent.GetComponent<GyroController>();

			AddUnfreezeController();
			StartFrozen();
		}

		private void Update()
		{
			if (isFrozen && Time.time > frozenFinishTime)
			{
				EndFrozen();
			}
		}
	}
}
