/*
 * Swaps each listed renderer's material between a gray set and a normal set; the arrays are
 * matched by index, so grayMats and normalMats need at least as many entries as renderers.
 */
using UnityEngine;

namespace Gyro
{
    public class GrayMaterialController : MonoBehaviour
    {
        public Renderer[] renderers;
        public Material[] normalMats;
        public Material[] grayMats;

        public void BecomeGray()
        {
            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].material = grayMats[i];
            }
        }

        public void BecomeNormal()
        {
            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].material = normalMats[i];
            }
        }
    }
}
