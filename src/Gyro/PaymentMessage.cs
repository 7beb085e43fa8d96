/*
 * Result banner for a payment, using the same slide-in, hold and slide-out timing as the coin
 * banner. ShowResult loads the prefab, instantiates it, applies the success or failure sprites and
 * starts the animation. It also plays the matching clip when the object has an AudioSource.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Gyro
{
    public class PaymentMessage : MonoBehaviour
    {
        public RectTransform box;
        public Image icon;
        public Image result;

        public Sprite iconSuccess;
        public Sprite iconFailure;
        public Sprite resultSuccess;
        public Sprite resultFailure;

        public AudioClip successClip;
        public AudioClip failureClip;

        private float duration;
        private AudioSource m_AudioSource;

        public static void ShowResult(bool success, Transform parent, float duration)
        {
            var prefab = Resources.Load<PaymentMessage>("UI/PaymentMessage");
            if (prefab == null) {
                Debug.LogError("Failed to load prefab!");
                return;
            }

            var message = Instantiate(prefab, parent);
            // For an active prefab, Instantiate has already run Awake, so m_AudioSource is set
            // before the clip is chosen here.
            message.SetResult(success);
            message.Show(duration);
        }

        public void SetResult(bool success)
        {
            if (success) {
                icon.sprite = iconSuccess;
                result.sprite = resultSuccess;
                if (m_AudioSource) {
                    m_AudioSource.clip = successClip;
                }
            }
            else {
                icon.sprite = iconFailure;
                result.sprite = resultFailure;
                if (m_AudioSource) {
                    m_AudioSource.clip = failureClip;
                }
            }

            // Each image is resized to its new sprite's pixel size, because success and failure
            // sprites can differ in size.
            icon.SetNativeSize();
            result.SetNativeSize();
        }

        public void Show(float duration)
        {
            this.duration = duration;
            StartCoroutine(Present());
        }

        private void Awake()
        {
            m_AudioSource = GetComponent<AudioSource>();
        }

        private IEnumerator Present()
        {
            // The sound starts together with the slide-in.
            if (m_AudioSource) {
                m_AudioSource.Play();
            }

            var boxPosition = box.anchoredPosition;
            var startPosition = boxPosition + new Vector2(0, Screen.height * 0.7f);

            box.anchoredPosition = startPosition;
            yield return null;

            box.DOAnchorPos(boxPosition, 0.4f);
            
            // The wait covers the 0.4s slide-in plus the hold duration. The object is destroyed
            // 0.5s after the slide-out starts.
            yield return new WaitForSeconds(0.4f + duration);

            box.DOAnchorPos(startPosition, 0.4f);
            Destroy(gameObject, 0.5f);
        }
    }
}
