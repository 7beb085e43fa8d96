/*
 * Keeps the stage render-texture object active only while this panel is enabled: OnEnable switches
 * it on and OnDisable switches it off, whenever the reference is set.
 */
using UnityEngine;

namespace Gyro
{
    public class StageMainPanel : MonoBehaviour
    {
        public GameObject stageRenderTextures;

        void OnEnable()
        {
            // Turn on render textures.
            if (stageRenderTextures)
            {
                stageRenderTextures.SetActive(true);
            }
        }

        void OnDisable()
        {
            // Turn off render textures.
            if (stageRenderTextures)
            {
                stageRenderTextures.SetActive(false);
            }
        }
    }
}
