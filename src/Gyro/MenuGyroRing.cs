/*
 * Shows gyro previews on trays around a rotating plane, with one tray in focus. Awake puts a
 * MenuGyro on each tray that has a database entry and gives tray i the angle i * 360 /
 * trays.Length. Each pan step turns the plane, refocuses the nearest tray, lights it and raises
 * onFocusGyroChanged, and the pan end snaps the plane to that tray. currentFocusIndex indexes
 * trays, menuGyros and the database alike.
 */
using DG.Tweening;
using Fancy;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Gyro
{
	/// <summary>
	/// A collection of MenuGyro instances that displays one of them at a time.
	/// Created by customize panel.
	/// </summary>
	public class MenuGyroRing : MonoBehaviour
	{
		[System.Serializable]
		public class GyroInfoEvent : UnityEvent<GyroInfo> { }

		public MenuGyro menuGyroPrefab;
		public GyroDatabase gyroDatabase;
		public Transform plane;
		public GyroTray[] trays;
		public Light spotlight;
		public float planeRotateScale = 1f; 	// Degree change for per pixels.
		public float maxLightIntensity = 20f;
		public float minLightIntensity = 10f;
		
		public GyroInfoEvent onFocusGyroChanged;

		private List<MenuGyro> menuGyros = new List<MenuGyro>();

		private int currentFocusIndex; 	// Center gyro.

		private float trayStepAngle;
		private float[] trayTargetAngles;

		/// <summary>
		/// Make current selected gyro show.
		/// </summary>
		public void FaceToUserSelectedGyro()
		{
			string selectedGyroId = UserData.Instance.GetEquippedGyroId();

			// The tray index equals the database index, so the first entry matching the equipped
			// id decides the tray; if none matches, the plane and focus stay unchanged.
			for (int i=0; i<gyroDatabase.Count; i++)
			{
				if (gyroDatabase.GetEntry(i).gyroId == selectedGyroId)
				{
					FaceToTray(i, false);
					ChangeFocusIndex(i);
					return;
				}
			}
		}

		public void SetPlaneVisible(bool visible)
		{
			if (plane)
			{
				plane.gameObject.SetActive(visible);
			}

			if (spotlight)
			{
				spotlight.gameObject.SetActive(visible);
			}

			if (visible)
			{
				// When showing, update the state of the gyros.
				UpdateGyrosAvailableState();
			}
		}

		public GyroInfo GetCurrentFocusGyroInfo()
		{
			return gyroDatabase.GetEntry(currentFocusIndex);
		}

		public void MakeCurrentGyroNormal()
		{
			menuGyros[currentFocusIndex].SetGrayLook(false);
		}

		public void PlayCurrentGyroAppearAnimation()
		{
			menuGyros[currentFocusIndex].PlayAppearAnimation();
		}

		// UI interface.
		public void OnUIPanStarted(PointerEventData eventData)
		{
		}

		public void OnUIPanning(PointerEventData eventData)
		{
			// Normalises the drag by screen width, so a drag across the whole screen turns the
			// plane by planeRotateScale degrees; e.g. 54 px on a 1080 px screen with scale 360
			// gives 18 degrees.
			float angleDelta = (eventData.delta.x / Screen.width) * planeRotateScale;

			var originEuler = plane.localEulerAngles;
			originEuler.y += angleDelta;
			plane.localEulerAngles = originEuler;

			int nearestTray = GetNearestTray();

			if (nearestTray != currentFocusIndex)
			{
				ChangeFocusIndex(nearestTray);
			}

			AdjustSpotLight();
		}

		public void OnUIPanEnded(PointerEventData eventData)
		{
			int nearestTray = GetNearestTray();

			// GetNearestTray returns -1 when the plane angle falls in no tray range; the plane
			// then turns back to the current focus.
			if (nearestTray >= 0)
			{
				FaceToTray(nearestTray, true);

				if (nearestTray != currentFocusIndex)
				{
					ChangeFocusIndex(nearestTray);
				}
			}
			else
			{
				Debug.LogError("Failed to find nearest tray! Current plane angle: " + plane.localEulerAngles);

				// Just back to current gyro.
				FaceToTray(currentFocusIndex, true);
			}
		}

		private void Awake()
		{
			LoadAllGyroPreviews();
			BuildTrayAngleInfo();

			SetPlaneVisible(false);
		}

		private void LoadAllGyroPreviews()
		{
			for (int i=0; i<trays.Length; i++)
			{
				// Stops at whichever is shorter, the tray array or the database, so extra trays
				// stay empty and menuGyros can hold fewer items than trays.
				if (i >= gyroDatabase.Count)
				{
					break;
				}
				
				var tray = trays[i];
				GyroInfo gyro = gyroDatabase.GetEntry(i);
				if (gyro)
				{
					MenuGyro gyroPreview = Instantiate(menuGyroPrefab, tray.anchor);
					gyroPreview.LoadGyroWithInfo(gyro);

					menuGyros.Add(gyroPreview);
				}
			}
		}

		private void UpdateGyrosAvailableState()
		{
			foreach (var preview in menuGyros)
			{
				GyroInfo gyroInfo = preview.gyroInfo;

				if (UserData.Instance.CanEquipGyro(gyroInfo.gyroId))
				{
					preview.SetGrayLook(false);
				}
				else
				{
					preview.SetGrayLook(true);
				}
			}
		}

		private void BuildTrayAngleInfo()
		{
			trayStepAngle = 360f / trays.Length;
			trayTargetAngles = new float[trays.Length];
			for (int i=0; i<trayTargetAngles.Length; i++)
			{
				trayTargetAngles[i] = trayStepAngle * i;	// 0, 36, 72, ... 324.
			}
		}

		private void FaceToTray(int index, bool animated)
		{
			var euler = plane.localEulerAngles;
			euler.y = trayStepAngle * index;

			if (animated)
			{
				// DOTween turns the plane in 0.25 s and calls AdjustSpotLight on each tween
				// update, so the light follows the motion.
				plane.DOLocalRotate(euler, 0.25f).OnUpdate(AdjustSpotLight);
			}
			else
			{
				plane.localEulerAngles = euler;
			}
		}

		// Returns index of the nearest tray to center.
		private int GetNearestTray()
		{
			int nearestTrayIndex = -1;

			var currentPlaneAngleY = plane.localEulerAngles.y;

			for (int i=0; i<trayTargetAngles.Length; i++)
			{
				float startAngle = trayTargetAngles[i];
				float endAngle = trayTargetAngles[i] + trayStepAngle;

				// Each tray owns the span up to the next angle and the far half goes to the next
				// tray; e.g. with 10 trays, 20 degrees gives tray 1, and 350 gives 10, which wraps
				// to 0 below.
				if (currentPlaneAngleY >= startAngle && currentPlaneAngleY < endAngle)
				{
					// In this range.
					if (currentPlaneAngleY - startAngle < endAngle - currentPlaneAngleY)
					{
						nearestTrayIndex = i;
					}
					else
					{
						nearestTrayIndex = i+1;
					}

					break;
				}
			}

			if (nearestTrayIndex >= trays.Length)
			{
				nearestTrayIndex = 0;
			}

			return nearestTrayIndex;
		}

		private void ChangeFocusIndex(int index)
		{
			// Stop current gyro sound (an empty tray has none).
			if (currentFocusIndex < menuGyros.Count)
			{
				menuGyros[currentFocusIndex].StopSound();
			}
			
			currentFocusIndex = index;

			MoveFocusLightAtTray(index);

			GyroInfo info = null;
			// Listeners receive null when the index has no database entry, such as -1 or a tray
			// beyond the database count.
			if (currentFocusIndex >= 0 && currentFocusIndex < gyroDatabase.Count)
			{
				info = gyroDatabase.GetEntry(currentFocusIndex);
			}

			onFocusGyroChanged.Invoke(info);
		}

		private void MoveFocusLightAtTray(int index)
		{
			for (int i=0; i<trays.Length; i++)
			{
				if (i == index)
				{
					trays[i].SetLightOn(true);
				}
				else
				{
					trays[i].SetLightOn(false);
				}
			}
		}

		private void AdjustSpotLight()
		{
			if (currentFocusIndex >= 0 && currentFocusIndex < trayTargetAngles.Length)
			{
				float targetAngleY = trayTargetAngles[currentFocusIndex];
				float deltaAngle = Mathf.Abs(Mathf.DeltaAngle(plane.localEulerAngles.y, targetAngleY));

				// We only care the first half of the circle, so convert it to a [0, 1] range.
				float factor = (deltaAngle / trayStepAngle) * 2f;

				// Lerp clamps the factor to [0, 1], so the light is brightest with the focused
				// tray centred and reaches minLightIntensity half a step away or more; e.g. 10
				// trays (36 degree steps) and 9 degrees off give factor 0.5 and intensity 15 with
				// the defaults.
				spotlight.intensity = Mathf.Lerp(maxLightIntensity, minLightIntensity, factor);
			}
		}
	}
}
