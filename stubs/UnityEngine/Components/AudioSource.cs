// Stand-in for UnityEngine.AudioSource (Unity engine, not available here): nothing is heard; isPlaying is true after
// Play until Stop, and for a clip with a length, until that length of game time has passed (unless loop).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        bool playing, paused;
        float started, pausedAt;

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable()
        {
            Stop();
        }

        float Elapsed { get { return (paused ? pausedAt : Time.time) - started; } }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (loop || clip == null || clip.length <= 0) return true;
                return Elapsed * Mathf.Abs(pitch) < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (!playing) return 0f;
                float t = Elapsed * Mathf.Abs(pitch);
                if (clip != null && clip.length > 0) t = loop ? t % clip.length : Mathf.Min(t, clip.length);
                return t;
            }
            set { started = (paused ? pausedAt : Time.time) - value / (pitch != 0 ? Mathf.Abs(pitch) : 1f); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            started = Time.time;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedAt = Time.time;
        }

        public void UnPause()
        {
            if (!paused) return;
            started += Time.time - pausedAt;
            paused = false;
        }

        /// <summary>
        /// This does nothing here and leaves isPlaying untouched, whereas Unity plays the given
        /// clip once over whatever else the source plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}
