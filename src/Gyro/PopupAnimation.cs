using DG.Tweening;
using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// Shows a popup by scaling it up from nothing, and closes it by scaling it down (or at once).
    /// A closed popup is hidden, or destroyed when destroyOnClose is set.
    /// </summary>
    public class PopupAnimation : MonoBehaviour
    {
        public float duration = 0.25f;
        public bool destroyOnClose;

        public void Open()
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, duration);
        }

        public void Close(bool animated)
        {
            if (animated)
            {
                transform.DOScale(Vector3.zero, duration).OnComplete(Closed);
            }
            else
            {
                Closed();
            }
        }

        private void Closed()
        {
            if (destroyOnClose)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
