/*
 * Plays a short popup announcing a new stage. It opens the attached PopupAnimation and any
 * AudioSource, holds for two seconds, closes, and deactivates the object half a second later.
 * Start hides the panel first.
 */
using System.Collections;
using UnityEngine;

namespace Gyro
{
    public class GetNewStagePanel : MonoBehaviour
    {
        // Show this panel and then hide it.
        public void PresentAndDismiss()
        {
            gameObject.SetActive(true);

            PopupAnimation popup = GetComponent<PopupAnimation>();
            // Without a PopupAnimation the panel is activated but never hidden again.
            if (popup)
            {
                StartCoroutine(Show(popup));
            }
        }

        IEnumerator Show(PopupAnimation popup)
        {
            popup.Open();

            AudioSource sound = GetComponent<AudioSource>();
            if (sound)
            {
                sound.Play();
            }

            yield return new WaitForSeconds(2.0f);

            popup.Close(true);

            yield return new WaitForSeconds(0.5f);
            gameObject.SetActive(false);
        }

        private void Start()
        {
            gameObject.SetActive(false);
        }
    }
}
