// Stand-in for Unity's sound (UnityEngine, UnityEngine.Audio): silent placeholder clips, audio sources that
// print a line for each sound they play (the speaker's part), and the mixer, with only the members that src/ uses.
using System;
using System.Collections.Generic;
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
            Print("play", clip, loop);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Print("one shot", clip, false);
        }

        void Print(string how, AudioClip played, bool loops)
        {
            string group = outputAudioMixerGroup != null ? outputAudioMixerGroup.name : "no group";
            Console.WriteLine(FormattableString.Invariant(
                $"[Sound] {how} {played.name} on {group} (volume {volume:F2}, pitch {pitch:F2}, {(loops ? "looping" : "once")})"));
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            Console.WriteLine(FormattableString.Invariant($"[Mixer] {this.name}: {name} = {value:F2} dB"));
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }
}
