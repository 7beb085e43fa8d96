/*
 * Shows a short "+N" coin banner. ShowWithCoinNumber loads the prefab from Resources, instantiates
 * it under the given parent, sets the number and starts the Present coroutine. That coroutine
 * slides the box in from above, holds it, slides it back out and destroys the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Gyro
{
    public class GetCoinMessage : MonoBehaviour
    {
        public RectTransform box;
        public RectTransform coinRect;
        public Text numberText;

        private float duration;

        public static void ShowWithCoinNumber(int number, Transform parent, float duration)
        {
            var prefab = Resources.Load<GetCoinMessage>("UI/GetCoinMessage");
            if (prefab == null) {
                Debug.LogError("Failed to load prefab!");
                return;
            }

            var message = Instantiate(prefab, parent);
            message.SetCoinNumber(number);
            message.Show(duration);
        }

        public void SetCoinNumber(int number)
        {
            var numberTextValue = "+" + number.ToString();
            numberText.text = numberTextValue;

            // Longer numbers push the label and coin icon right by 10 units per character beyond
            // three. For example "+50" stays put, and "+1000" (5 characters) moves 20 units.
            var shiftRightLength = (numberTextValue.Length - 3) * 10;
            if (shiftRightLength > 0) {
                var nudge = new Vector2(shiftRightLength, 0);
                numberText.GetComponent<RectTransform>().anchoredPosition += nudge;
                coinRect.anchoredPosition += nudge;
            }
        }

        public void Show(float duration)
        {
            this.duration = duration;
            StartCoroutine(Present());
        }

        private IEnumerator Present()
        {
            // The box's designed anchored position is the slide-in target, and the start point is
            // 70% of the screen height above it.
            var boxPosition = box.anchoredPosition;
            var startPosition = boxPosition + new Vector2(0, Screen.height * 0.7f);

            box.anchoredPosition = startPosition;
            // The box spends one frame at the offscreen start before the 0.4s slide-in tween
            // begins.
            yield return null;

            box.DOAnchorPos(boxPosition, 0.4f);
            
            // The wait covers the 0.4s slide-in plus the hold duration. The slide-out then takes
            // 0.4s, and destruction follows 0.5s after the slide-out starts.
            yield return new WaitForSeconds(0.4f + duration);

            box.DOAnchorPos(startPosition, 0.4f);
            Destroy(gameObject, 0.5f);
        }
    }
}
