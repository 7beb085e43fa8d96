/*
 * Runs a settings panel that slides in and out and toggles two options: the global audio pause
 * through AudioListener.pause and the control type stored in UserData. Awake takes the panel's
 * laid-out position as the open position, puts the closed position 200 units above it, and shows
 * icons for the current state. The animating flag makes Open and Close ignore calls while a slide
 * is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

namespace Gyro
{
    public class SettingsPanel : MonoBehaviour
    {
        public RectTransform movePanel;

        public Image soundButton;
        public Sprite soundIcon;
        public Sprite noSoundIcon;

        public Image controlButton;
        public Sprite rotateIcon;
        public Sprite padIcon;

        private bool animating;
        private Vector2 closePosition;
        private Vector2 openPosition;

        /// <summary>
        /// The 0.25 second wait matches the slide tween length, so animating clears when the tween
        /// ends.
        /// </summary>
        private WaitForSeconds wait = new WaitForSeconds(0.25f);

        // -- UI events -- //

        public void ToggleSound()
        {
            AudioListener.pause = !AudioListener.pause;
            ShowCorrectSoundIcon();
        }

        public void ToggleControlType()
        {
            // Any value other than the rotate constant switches to rotate.
            if (UserData.Instance.GetControlType() == UserData.kControlTypeRotate)
            {
                UserData.Instance.SetControlType(UserData.kControlTypePad);
            }
            else
            {
                UserData.Instance.SetControlType(UserData.kControlTypeRotate);
            }

            UserData.Instance.Save();

            ShowCorrectControlIcon();
        }

        public void Open()
        {
            if (animating)
                return;

            gameObject.SetActive(true);
            StartCoroutine(PlayEnterAnimation());
        }

        public void Close()
        {
            if (animating)
                return;

            StartCoroutine(PlayExitAnimation());
        }

        private void ShowCorrectSoundIcon()
        {
            if (AudioListener.pause)
            {
                soundButton.sprite = noSoundIcon;
            }
            else
            {
                soundButton.sprite = soundIcon;
            }

            soundButton.SetNativeSize();
        }

        private void ShowCorrectControlIcon()
        {
            if (UserData.Instance.GetControlType() == UserData.kControlTypeRotate)
            {
                controlButton.sprite = rotateIcon;
            }
            else
            {
                controlButton.sprite = padIcon;
            }

            controlButton.SetNativeSize();
        }

        private IEnumerator PlayEnterAnimation()
        {
            animating = true;

            // The panel snaps to the closed position before the tween, so opening always slides
            // down from 200 units above.
            movePanel.anchoredPosition = closePosition;

            yield return null;

            movePanel.DOAnchorPos(openPosition, 0.25f);
            yield return wait;

            animating = false;
        }

        private IEnumerator PlayExitAnimation()
        {
            animating = true;

            yield return null;

            movePanel.DOAnchorPos(closePosition, 0.25f);
            yield return wait;

            animating = false;

            // The object deactivates only after the slide, which is why Open reactivates it before
            // starting the enter coroutine.
            gameObject.SetActive(false);
        }

        private void CalculatePositionInfo()
        {
            // This must run while the panel sits at its open layout, so Awake calls it before any
            // slide.
            openPosition = movePanel.anchoredPosition;
            closePosition = openPosition + new Vector2(0, 200);
        }

        private void Awake()
        {
            ShowCorrectSoundIcon();
            ShowCorrectControlIcon();

            CalculatePositionInfo();
        }
    }
}
