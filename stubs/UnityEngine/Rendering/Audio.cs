// Stand-in for Unity's audio (Unity engine): AudioSource, AudioClip, AudioListener, AudioSettings, and UnityEngine.Audio mixers; playback state only, no sound.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples;
        public int channels;
        public int frequency;

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        // How a host makes a placeholder clip: length = lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }

    public static class AudioSettings
    {
        // The audio clock: the stand-in's unscaled time since start.
        public static double dspTime
        {
            get { return Time.realtimeSinceStartup; }
        }
    }

    // Plays nothing: a source counts as playing from Play (or PlayScheduled) until Stop, or until
    // its clip's length has passed on the audio clock when it does not loop (a clip of no length
    // plays until Stop). A PlayOneShot clip is only recorded in lastOneShot.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public bool playOnAwake = true;
        public float minDistance = 1f;
        public bool bypassEffects;
        public bool bypassListenerEffects;
        public bool bypassReverbZones;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public AudioClip lastOneShot;
        private bool m_Playing;
        private bool m_Paused;
        private double m_StartedAt;
        private float m_Offset;

        public float time
        {
            get
            {
                if (!m_Playing || clip == null || clip.length <= 0f)
                {
                    return m_Offset;
                }
                float t = m_Paused ? m_Offset : Elapsed();
                return loop ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set
            {
                m_Offset = value;
                m_StartedAt = AudioSettings.dspTime;
            }
        }

        public void Play()
        {
            PlayScheduled(AudioSettings.dspTime);
        }

        public void PlayScheduled(double time)
        {
            if (clip == null)
            {
                return;
            }
            if (m_Playing)
            {
                m_Offset = 0f;
            }
            m_Playing = true;
            m_Paused = false;
            m_StartedAt = time;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastOneShot = clip;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Offset = 0f;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_Offset = Elapsed();
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_StartedAt = AudioSettings.dspTime;
            }
        }

        private float Elapsed()
        {
            return m_Offset + Mathf.Max(0f, (float)(AudioSettings.dspTime - m_StartedAt)) * Mathf.Abs(pitch);
        }
    }
}

namespace UnityEngine.Audio
{
    // The host makes a mixer and its groups and snapshots; SetFloat values are stored.
    public class AudioMixer : Object
    {
        public List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_Floats.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;

        public AudioMixerGroup()
        {
        }

        public AudioMixerGroup(string name, AudioMixer mixer)
        {
            this.name = name;
            audioMixer = mixer;
            mixer.groups.Add(this);
        }
    }
}
