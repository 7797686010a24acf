// Stand-in for UnityEngine's audio (AudioClip, AudioSource, UnityEngine.Audio mixers): play state and settings kept on the simulated clock; nothing is heard.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds of sound; set by whoever makes the clip.
        public float length;
    }

    // Play state follows the unscaled simulated clock: a clip that doesn't loop stops by itself
    // once its length has played (a clip of length 0 plays until stopped).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float panStereo;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        bool playing, paused;
        float startRealTime, startOffset;

        float Played { get { return startOffset + (Time.realtimeSinceStartup - startRealTime) * System.Math.Abs(pitch); } }

        public bool isPlaying
        {
            get
            {
                return isActiveAndEnabled && playing && !paused && (loop || clip == null || clip.length <= 0f || Played < clip.length);
            }
        }

        // Seconds into the clip: where playing is, or where the next Play starts.
        public float time
        {
            get
            {
                if (!playing || paused || clip == null || clip.length <= 0f) return startOffset;
                return loop ? Played % clip.length : System.Math.Min(Played, clip.length);
            }
            set { startOffset = value; startRealTime = Time.realtimeSinceStartup; }
        }

        // Starts the clip from time (from the start again when it is already playing).
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (playing && !paused) startOffset = 0f;
            playing = true;
            paused = false;
            startRealTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = paused = false;
            startOffset = 0f;
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null && !playing) Play();
        }

        void OnDisable() { Stop(); }
    }
}
