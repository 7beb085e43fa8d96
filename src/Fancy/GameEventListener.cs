using UnityEngine;
using UnityEngine.Events;

namespace Fancy
{
    /// <summary>
    /// Listens to a GameEvent while enabled and invokes Response when the event is raised.
    /// </summary>
    public class GameEventListener : MonoBehaviour
    {
        public GameEvent Event;
        public UnityEvent Response;

        public void OnEventRaised()
        {
            Response.Invoke();
        }

        private void OnEnable()
        {
            if (Event != null)
            {
                Event.RegisterListener(this);
            }
        }

        private void OnDisable()
        {
            if (Event != null)
            {
                Event.UnregisterListener(this);
            }
        }
    }
}
