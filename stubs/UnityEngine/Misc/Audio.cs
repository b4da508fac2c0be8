// Stands in for the Unity engine: AudioClip and AudioSource.
namespace UnityEngine
{
    /// <summary>A silent clip of some length.</summary>
    public sealed class AudioClip : Object
    {
        [SerializeField]
        private int m_Samples;
        [SerializeField]
        private int m_Channels;
        [SerializeField]
        private int m_Frequency;

        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public float length { get { return m_Frequency == 0 ? 0f : (float)m_Samples / m_Frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            return clip;
        }
    }

    /// <summary>
    /// Plays a clip silently: the play position advances with game time (times pitch) and playing stops at the clip's end.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private float m_Pitch = 1f;

        private bool m_Playing;
        private double m_StartTime;
        private int m_StartSample;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                int at = timeSamples;
                m_Pitch = value;
                Restart(at);
            }
        }

        public bool isPlaying
        {
            get { return m_Playing && m_Clip != null && RawSamples < m_Clip.samples; }
        }

        public int timeSamples
        {
            get
            {
                if (m_Clip == null || m_Clip.samples == 0)
                {
                    return 0;
                }
                long at = RawSamples;
                return at >= m_Clip.samples ? 0 : (int)at;
            }
            set { Restart(value); }
        }

        public float time
        {
            get { return m_Clip == null || m_Clip.frequency == 0 ? 0f : (float)timeSamples / m_Clip.frequency; }
            set { Restart(m_Clip == null ? 0 : (int)(value * m_Clip.frequency)); }
        }

        public void Play()
        {
            m_Playing = true;
            Restart(0);
        }

        public void Stop()
        {
            m_Playing = false;
            Restart(0);
        }

        private long RawSamples
        {
            get
            {
                if (m_Clip == null)
                {
                    return 0;
                }
                if (!m_Playing)
                {
                    return m_StartSample;
                }
                // The play position here comes from Engine.s_Time rather than from an audio clock,
                // unlike Unity, where playback runs on the audio system's own clock.
                return m_StartSample + (long)((Engine.s_Time - m_StartTime) * m_Clip.frequency * m_Pitch);
            }
        }

        private void Restart(int sample)
        {
            m_StartSample = sample;
            m_StartTime = Engine.s_Time;
        }
    }
}
