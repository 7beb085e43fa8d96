/*
 * Keeps at most one loading overlay alive through a static reference. Show instantiates the prefab
 * only when none exists, and Hide destroys it and clears the reference.
 */
using UnityEngine;

namespace Gyro
{
    public class LoadingUI : MonoBehaviour
    {
        private static LoadingUI s_ui;

        public static void Show(Transform parent)
        {
            // Repeated Show calls while an overlay exists do nothing, so a single Hide removes it
            // however many Shows came before.
            if (s_ui) {
                return;
            }

            var prefab = Resources.Load<LoadingUI>("UI/LoadingUI");
            if (!prefab) {
                Debug.LogError("Failed to load the loading ui prefab!");
                return;
            }

            s_ui = Instantiate(prefab, parent);
        }

        public static void Hide()
        {
            if (s_ui) {
                Destroy(s_ui.gameObject);
                s_ui = null;
            }
        }
    }
}
