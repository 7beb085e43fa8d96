// Stand-in for UnityEngine.Events (UnityEvent and its listeners) and the UnityEngine.EventSystems
// types the scripts name (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Base of every UnityEvent: keeps the listeners in the order they were added.</summary>
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate call)
        {
            calls.Add(call);
        }

        protected void Remove(Delegate call)
        {
            calls.Remove(call);
        }

        /// <summary>A snapshot, so a listener may add or remove listeners while the event runs.</summary>
        protected Delegate[] Calls()
        {
            return calls.ToArray();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls())
            {
                call(arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            Add(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in Calls())
            {
                call(arg0, arg1);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>A drag or tap as the host reports it.</summary>
    public class PointerEventData
    {
        public Vector2 delta { get; set; }
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
