// Stand-in for Unity's AudioClip and AudioSource (and the UnityEngine.Audio namespace): state only, nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;

        // The name of the clip last started by Play or PlayOneShot (not a Unity member: what a test listens for).
        public string lastPlayedClip { get; private set; }

        // Play and PlayOneShot sound only while the source is active and enabled.
        public void Play()
        {
            if (isActiveAndEnabled && clip != null)
            {
                lastPlayedClip = clip.name;
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (isActiveAndEnabled && clip != null)
            {
                lastPlayedClip = clip.name;
            }
        }

        public void Stop()
        {
        }
    }
}

namespace UnityEngine.Audio
{
}
