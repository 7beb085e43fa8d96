/*
 * Shows stage thumbnails in a row under anchor and slides the anchor so the focused one sits at
 * its parent's origin. Stage i is placed at x = padding * i and its anchor target is -padding * i.
 * Buttons step the focus by one, drags move the anchor freely and re-pick the nearest stage, and
 * the drag end tweens to it; every focus change raises onFocusChanged.
 */
using DG.Tweening;
using Fancy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Gyro
{
	/// <summary>
	/// A collection of StageInfo instances that displays one at a time. It's a part of Play Panel.
	/// </summary>
	public class StagePreview : MonoBehaviour
	{
		[System.Serializable]
		public class StageInfoEvent : UnityEvent<StagePreview, StageInfo> { }

		public StageDatabase database;
		public Transform anchor;
		public float padding;
		public float touchMoveScale;     // How long the anchor will move when respond to every touch move.

		public StageInfoEvent onFocusChanged;

		private int m_FocusIndex;
		private float[] m_AnchorTargetX;

		public bool HasPreviousStage()
		{
			return m_FocusIndex > 0;
		}

		public bool HasNextStage()
		{
			return m_FocusIndex < database.Count - 1;
		}

		public void PresentPreviousStage()
		{
			if (HasPreviousStage())
			{
				m_FocusIndex -= 1;

				// Animates for 0.4 s with DOTween, while listeners are told of the new focus at
				// once.
				LookToStage(m_FocusIndex, true);
				ChangeFocusIndex(m_FocusIndex);
			}
		}

		public void PresentNextStage()
		{
			if (HasNextStage())
			{
				m_FocusIndex += 1;

				LookToStage(m_FocusIndex, true);
				ChangeFocusIndex(m_FocusIndex);
			}
		}

		// UI response events.
		public void OnUIPanStarted(PointerEventData eventData) { }

		public void OnUIPanning(PointerEventData eventData)
		{
			// A drag across the whole screen width moves the anchor by touchMoveScale units.
			float moveDelta = (eventData.delta.x / Screen.width) * touchMoveScale;
			anchor.localPosition += new Vector3(moveDelta, 0f, 0f);

			int nearestIndex = GetNearestStageIndex();
			if (nearestIndex != m_FocusIndex)
			{
				// Nearest tray has changed, update it.
				ChangeFocusIndex(nearestIndex);
			}
		}

		public void OnUIPanEnded(PointerEventData eventData)
		{
			int nearestStageIndex = GetNearestStageIndex();

			if (nearestStageIndex != m_FocusIndex)
			{
				ChangeFocusIndex(nearestStageIndex);
			}

			LookToStage(nearestStageIndex, true);
		}

		private void Awake()
		{
			BuildAllStages();
			// The index comes from the saved selection; if it is not found the focus stays at 0
			// and no event is raised.
			InitFocus();
			LookToStage(m_FocusIndex, false);
		}

		private void BuildAllStages()
		{
			m_AnchorTargetX = new float[database.Count];

			for (int i=0; i<database.Count; i++)
			{
				StageInfo stage = database.GetEntry(i);

				if (stage && stage.smallPrefab)
				{
					GameObject instance = Instantiate(stage.smallPrefab, anchor);
					instance.transform.localPosition = new Vector3(padding * i, 0f, 0f);
				}

				m_AnchorTargetX[i] = -padding * i;
			}
		}

		private void InitFocus()
		{
			string selectedId = UserData.Instance.GetSelectedStageId();
			int selectedIndex = database.GetIndex(selectedId);
			
			if (selectedIndex >= 0)
			{
				ChangeFocusIndex(selectedIndex);
			}
			else
			{
				Debug.LogError("Failed to get selcted stage info.");
			}
		}

		private void LookToStage(int index, bool animated)
		{
			if (animated)
			{
				anchor.DOLocalMoveX(m_AnchorTargetX[index], 0.4f);
			}
			else
			{
				var anchorPosition = anchor.localPosition;
				anchorPosition.x = m_AnchorTargetX[index];
				anchor.localPosition = anchorPosition;
			}
		}

		private void ChangeFocusIndex(int index)
		{
			m_FocusIndex = index;

			StageInfo stage = database.GetEntry(index);
			onFocusChanged.Invoke(this, stage);
		}

		// Returns index of the stage that is nearest to screen center.
		private int GetNearestStageIndex()
		{
			float anchorX = anchor.localPosition.x;

			// Targets fall as the index rises, so right of the first target clamps to stage 0 and
			// left of the last clamps to the last stage.
			if (anchorX > m_AnchorTargetX[0])
			{
				return 0;
			}

			if (anchorX < m_AnchorTargetX[m_AnchorTargetX.Length-1])
			{
				return m_AnchorTargetX.Length - 1;
			}

			for (int i=0; i<m_AnchorTargetX.Length-1; i++)
			{
				float previousStageX = m_AnchorTargetX[i];
				float nextStageX = m_AnchorTargetX[i+1];

				// Find the range
				if (anchorX >= nextStageX && previousStageX > anchorX)
				{
					// E.g. padding 10: anchorX -3 lies between 0 and -10 and is 3 from stage 0, so
					// 0; anchorX -7 is nearer -10, so 1; an exact tie goes to the next stage.
					if (anchorX - nextStageX > previousStageX - anchorX)
					{
						// Closer to previous stage, less than half.
						// 
						//  N-1        N         N+1
						// *----------*----------*
						// 0       | 
						//         ^
						//         Anchor

						return i;
					}
					else
					{
						// Closer to next stage, larger than half.
						//  N        N+1         N+2
						// *----------*----------*
						//            |         0
						//            ^
						//            Anchor

						return i+1;
					}
				}
			}

			// Reached when anchorX equals the first target exactly, which no check above accepts.
			return 0;
		}
	}
}
