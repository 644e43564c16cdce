// Stand-in for UnityEngine.ParticleSystem (Unity engine, not available here): holds whether it plays; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing, paused;

        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing; } }
        public bool isEmitting { get { return playing && !paused; } }
        /// <summary>
        /// particleCount is always 0 here because nothing is emitted, and Clear and Simulate below
        /// have empty bodies, unlike Unity's.
        /// </summary>
        public int particleCount { get { return 0; } }

        public void Play(bool withChildren = true)
        {
            playing = true;
            paused = false;
            if (withChildren) foreach (ParticleSystem p in Children()) { p.playing = true; p.paused = false; }
        }

        public void Stop(bool withChildren = true)
        {
            playing = false;
            paused = false;
            if (withChildren) foreach (ParticleSystem p in Children()) { p.playing = false; p.paused = false; }
        }

        public void Pause(bool withChildren = true)
        {
            if (playing) paused = true;
            if (withChildren) foreach (ParticleSystem p in Children()) if (p.playing) p.paused = true;
        }

        public void Clear(bool withChildren = true) { }

        public void Simulate(float t, bool withChildren = true, bool restart = true) { }

        ParticleSystem[] Children()
        {
            return GetComponentsInChildren<ParticleSystem>(true);
        }
    }
}
