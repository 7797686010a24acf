// Stand-in for UnityEngine's audio (AudioClip, AudioSource, AudioListener, UnityEngine.Audio mixers): play state and settings kept on a simulated clock; nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> exposed = new Dictionary<string, float>();

        public AudioMixerGroup outputAudioMixerGroup;

        public bool SetFloat(string name, float value) { exposed[name] = value; return true; }

        // False (and 0) for a parameter that was never set.
        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }

        public bool ClearFloat(string name) { return exposed.Remove(name); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;

        // Seconds of sound: samples over frequency.
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    // Play state follows the real (unscaled) simulated clock: a clip that doesn't loop stops by
    // itself when its length has played (a clip of length 0 plays until stopped).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public float spatialBlend;
        public float panStereo;
        public int priority = 128;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        bool playing, paused;
        float startRealTime, startOffset;
        float oneShotEnd;

        // Every clip given to PlayOneShot, in order.
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        float Elapsed { get { return (Time.realtimeSinceStartup - startRealTime) * Math.Abs(pitch); } }

        bool ClipRunning
        {
            get
            {
                if (!playing || paused) return playing;
                if (loop || clip == null || clip.length <= 0f) return true;
                return startOffset + Elapsed < clip.length;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                if (!paused && ClipRunning) return true;
                return Time.realtimeSinceStartup < oneShotEnd;
            }
        }

        // Seconds into the clip: where playing is, or where it will start.
        public float time
        {
            get
            {
                if (!playing || paused || clip == null || clip.length <= 0f) return startOffset;
                float t = startOffset + Elapsed;
                return loop ? t % clip.length : Math.Min(t, clip.length);
            }
            set
            {
                startOffset = value;
                startRealTime = Time.realtimeSinceStartup;
            }
        }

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
            playing = false;
            paused = false;
            startOffset = 0f;
            oneShotEnd = 0f;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            startOffset = time;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startRealTime = Time.realtimeSinceStartup;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShots.Add(clip);
            oneShotEnd = Math.Max(oneShotEnd, Time.realtimeSinceStartup + clip.length / Math.Max(0.01f, Math.Abs(pitch)));
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null && !playing) Play();
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
