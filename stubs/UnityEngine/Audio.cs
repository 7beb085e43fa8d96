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

        /// <summary>True between Play and Stop (there is no clip length to run out).</summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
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
