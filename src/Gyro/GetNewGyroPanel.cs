/*
 * Shows a popup for a newly obtained gyro. Show activates the object, opens its PopupAnimation,
 * starts a coroutine that reveals a touch hint after a delay, and spawns a short-lived particle
 * effect with an optional sound. Awake must run before Show or Hide, because it caches the wait
 * object and the PopupAnimation that both of them use.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Fancy;

namespace Gyro
{
    public class GetNewGyroPanel : MonoBehaviour
    {
        public ParticleSystem effectsPrefab;
        public AudioClip effectSound;

        public UnityEngine.UI.Image touchTips;
        public float waitTime = 2.0f;

        private WaitForSeconds wait;

        private PopupAnimation popupAnimation;

        // -- Public methods -- //

        public void Show()
        {
            gameObject.SetActive(true);
            popupAnimation.Open();

            StartCoroutine(DoShowTips());
            ShowEffects();
        }

        public void Hide()
        {
            popupAnimation.Close(false);
            gameObject.SetActive(false);
        }

        // -- Override MonoBehaviour methods -- //

        private void Awake()
        {
            // The wait is built only once from waitTime, so changing waitTime after Awake does not
            // change the delay.
            wait = new WaitForSeconds(waitTime);
            touchTips.gameObject.SetActive(false);
            popupAnimation = GetComponent<PopupAnimation>();
        }

        // -- Private methods -- //

        IEnumerator DoShowTips()
        {
            touchTips.gameObject.SetActive(false);
            yield return wait;

            touchTips.gameObject.SetActive(true);
            // The hint becomes active but fully transparent, and one frame passes before the 0.4
            // second fade toward white starts.
            touchTips.color = Color.clear;

            yield return null;
            touchTips.DOColor(Color.white, 0.4f);
        }

        private void ShowEffects()
        {
            // Clone from the prefab.
            if (effectsPrefab)
            {
                ParticleSystem effects = Instantiate(effectsPrefab);
                // The clone is destroyed after one second, whatever the particle system's own
                // duration is.
                Destroy(effects.gameObject, 1.0f);
            }

            // Play effect sound.
            if (effectSound)
            {
                UISoundPlayer.Instance.PlaySoundOneShot(effectSound);
            }
        }
    }
}
