// Stand-in for the Unity engine (not rebuilt): AudioSource, AudioClip and AudioListener as plain state; no sound is played.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        bool m_Paused;
        float m_StartTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        // Playing until the clip's length has passed (a looping clip plays until stopped).
        public bool isPlaying
        {
            get { return m_Playing && clip != null && isActiveAndEnabled && (loop || UnityEngine.Time.time - m_StartTime < clip.length); }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = UnityEngine.Time.time;
            time = 0f;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = m_Playing;
            m_Playing = false;
        }

        public void UnPause()
        {
            if (m_Paused) m_Playing = true;
            m_Paused = false;
        }

    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get { return 0; } }
        public int channels { get { return 1; } }
    }

}
