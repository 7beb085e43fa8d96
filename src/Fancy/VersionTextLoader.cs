/*
 * On Start, writes AppInfo's full version string into the Text component that is required on the
 * same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fancy
{
    [RequireComponent(typeof(Text))]
    public class VersionTextLoader : MonoBehaviour
    {
        private void Start()
        {
            LoadVersionText();
        }

        private void LoadVersionText()
        {
            var versionText = GetComponent<Text>();
            // Unity's bool check on the component skips the write if it is missing or destroyed.
            if (versionText) {
                versionText.text = AppInfo.GetFullVersionString();
            }
        }
    }
}
