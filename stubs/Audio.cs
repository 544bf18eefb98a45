// Stand-in for Unity's sound (UnityEngine, UnityEngine.Audio): silent placeholder clips, audio sources and
// the mixer, with only the members that src/ uses.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public AudioMixerGroup outputAudioMixerGroup;

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value) => false;
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }
}
