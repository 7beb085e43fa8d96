// Stand-in for UnityEngine's audio (AudioSource, AudioClip, AudioListener); Unity is not available
// here. It keeps the state the scripts set and plays no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        static AudioListener()
        {
            Engine.Resetting += () => pause = false;
        }

        public static bool pause { get; set; }
    }
}
