// Stand-in for Unity's AudioClip and AudioSource: silent playback as state (what plays, for how long), timed on scaled time.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float clipLength;
        public float length { get { return clipLength; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_audioClip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool Loop;
        bool playing;
        float startTime, oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get { return m_audioClip; } set { m_audioClip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return Loop; } set { Loop = value; } }

        /// <summary>
        /// Time.time is scaled, so at a time scale of 0 playback freezes here, while Unity's audio
        /// plays on regardless of Time.timeScale.
        /// </summary>
        float Elapsed { get { return (Time.time - startTime) * Mathf.Abs(m_Pitch); } }
        bool ClipPlaying { get { return playing && m_audioClip != null && (Loop || Elapsed < m_audioClip.length); } }

        public bool isPlaying { get { return ClipPlaying || Time.time < oneShotEnd; } }
        // Seconds into the clip, wrapping while it loops.
        public float time
        {
            get { return !ClipPlaying ? 0f : Loop && m_audioClip.length > 0f ? Elapsed % m_audioClip.length : Elapsed; }
            set { startTime = Time.time - value / Mathf.Max(Mathf.Abs(m_Pitch), 0.0001f); }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            startTime = Time.time;
        }
        public void Stop() { playing = false; oneShotEnd = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            // A null clip returns silently here, where Unity logs a warning, and volumeScale is
            // ignored.
            if (clip == null || !isActiveAndEnabled) return;
            oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length / Mathf.Max(Mathf.Abs(m_Pitch), 0.0001f));
        }

        void OnDisable() { Stop(); }
    }
}
