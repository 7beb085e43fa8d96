/*
 * Turns EventSystem drag callbacks on this object into three UnityEvents. The panning flag keeps
 * them paired: a start is raised only when no pan is running, drag updates only during one, and an
 * end only after a start.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Gyro
{
	public class PanInput : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
	{
		[Serializable]
		public class PanEvent : UnityEvent<PointerEventData>
		{
		}

		public PanEvent onPanStartedEvent;
		public PanEvent onPanningEvent;
		public PanEvent onPanEndedEvent;

		private bool panning = false;

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!panning)
			{
				panning = true;
				onPanStartedEvent.Invoke(eventData);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (panning)
			{
				onPanningEvent.Invoke(eventData);
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (panning)
			{
				panning = false;
				onPanEndedEvent.Invoke(eventData);
			}
		}
	}
}
