// Stand-in for UnityEngine.ParticleSystem: play/stop state, start colour and speed; nothing is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public Color startColor = Color.white;
        public float startSpeed = 5f;

        // Before the first Play or Stop it plays exactly when playOnAwake is set.
        bool started, playing;

        public bool isPlaying
        {
            get { return gameObject != null && gameObject.activeInHierarchy && (started ? playing : playOnAwake); }
        }

        public bool isStopped { get { return !isPlaying; } }

        // Play and Stop act on the child systems too, as in the engine.
        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) { p.started = true; p.playing = true; } }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) { p.started = true; p.playing = false; } }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
