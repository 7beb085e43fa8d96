using UnityEngine;

namespace Fancy
{
    /// <summary>
    /// Plays UI sounds on its AudioSource. One is made when none is in the scene.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class UISoundPlayer : MonoBehaviour
    {
        private static UISoundPlayer s_Instance;
        private AudioSource m_AudioSource;

        public static UISoundPlayer Instance
        {
            get
            {
                if (!s_Instance)
                {
                    new GameObject("UISoundPlayer").AddComponent<UISoundPlayer>();
                }
                return s_Instance;
            }
        }

        public void PlaySoundOneShot(AudioClip clip)
        {
            m_AudioSource.PlayOneShot(clip);
        }

        private void Awake()
        {
            s_Instance = this;
            m_AudioSource = GetComponent<AudioSource>();
        }
    }
}
