// Stand-in for the Unity engine's audio: sources keep their clip, volume and playing state; nothing is
// heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int samples, frequency;

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Ignored here: nothing plays and isPlaying is untouched, whereas Unity plays the clip
        /// once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour { }
}
