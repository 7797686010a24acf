// Stand-in for UnityEngine.ParticleSystem: play/pause/stop state, start values and an emitted-particle count; nothing is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public Color startColor = Color.white;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public float startLifetime = 5f;
        public float emissionRate = 10f;
        public float playbackSpeed = 1f;

        // Not started yet: playing exactly when playOnAwake is set and the object is active.
        bool started;
        bool playing, paused;

        // Particles emitted since the last Clear (Emit adds to it; nothing else does).
        public int particleCount { get; private set; }

        public bool isPlaying
        {
            get
            {
                if (gameObject == null || !gameObject.activeInHierarchy) return false;
                return started ? playing && !paused : playOnAwake;
            }
        }

        public bool isPaused { get { return started && paused; } }

        public bool isStopped { get { return !isPlaying && !isPaused; } }

        public bool isEmitting { get { return isPlaying; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, p => { p.started = true; p.playing = true; p.paused = false; }); }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Each(withChildren, p => { p.started = true; p.playing = false; p.paused = false; }); }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { Each(withChildren, p => { if (p.isPlaying) { p.started = true; p.paused = true; } }); }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { Each(withChildren, p => p.particleCount = 0); }

        public void Emit(int count) { particleCount += count; }

        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return isPlaying || particleCount > 0; }

        void Each(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren || gameObject == null) { action(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
        }
    }
}
