// Stand-in for Unity's audio: AudioSource, AudioListener, AudioSettings, Microphone, the audio enums and
// UnityEngine.Audio (AudioMixer, AudioMixerGroup). Holds only what src calls. Plain: nothing is heard; sources
// keep what is set (the volume held within 0-1, as Unity's) and play for their clip's length on the player loop
// (looping ones until stopped), there is no microphone, and a mixer keeps the values set on it and has a group
// for every path asked of it.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, WAV = 20 }
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioSpeakerMode { Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing, m_Paused;
        float m_Start, m_PausedAt, m_Volume = 1f;

        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        static float Now => Time.realtimeSinceStartup;

        public bool isPlaying =>
            m_Playing && !m_Paused && clip != null && (loop || (Now - m_Start) * System.Math.Abs(pitch) < clip.length);

        public void Play()
        {
            m_Playing = clip != null;
            m_Paused = false;
            m_Start = Now;
        }

        public void Stop() { m_Playing = false; m_Paused = false; }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_Paused = true;
            m_PausedAt = Now;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_Start += Now - m_PausedAt;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSettings
    {
        static AudioSpeakerMode s_Mode = AudioSpeakerMode.Stereo;
        static AudioSettings() => EngineLoop.Resetting += () => s_Mode = AudioSpeakerMode.Stereo;
        public static AudioSpeakerMode speakerMode { get => s_Mode; set => s_Mode = value; }
    }

    public sealed class Microphone
    {
        public static string[] devices => new string[0];
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerGroup> m_Groups = new Dictionary<string, AudioMixerGroup>();

        public bool SetFloat(string name, float value)
        {
            m_Floats[name] = value;
            return true;
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!m_Groups.TryGetValue(subPath ?? "", out var g))
            {
                string n = subPath ?? "";
                m_Groups[n] = g = new AudioMixerGroup { name = n.Substring(n.LastIndexOf('/') + 1) };
            }
            return new[] { g };
        }
    }
}
