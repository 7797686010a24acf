// Stand-in for UnityEngine's legacy Animation (with AnimationState, AnimationClip, AnimationEvent, WrapMode) and the Animator: clip states and parameters kept on the simulated clock; nothing moves.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        // Seconds; set by whoever builds the clip.
        public float length;
        public float frameRate = 60f;
        public WrapMode wrapMode = WrapMode.Default;
        public bool legacy = true;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public float floatParameter;
        public int intParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
    }

    // One clip's playback inside an Animation. While enabled its time runs with Time.time at
    // speed; with WrapMode.Once or Clamp it stops by itself at the clip's end.
    public class AnimationState
    {
        internal readonly Animation owner;
        bool enabledValue;
        float baseTime, baseClock, speedValue = 1f;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        WrapMode EffectiveWrap
        {
            get
            {
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
                if (mode == WrapMode.Default && clip != null) mode = clip.wrapMode;
                return mode == WrapMode.Default ? WrapMode.Once : mode;
            }
        }

        float RawTime { get { return enabledValue ? baseTime + (Time.time - baseClock) * speedValue : baseTime; } }

        bool Finished
        {
            get
            {
                if (!enabledValue || length <= 0f || EffectiveWrap != WrapMode.Once) return false;
                return speedValue >= 0f ? RawTime >= length : RawTime <= 0f;
            }
        }

        // Switching keeps the time reached; a state that ran to its end starts again from 0.
        public bool enabled
        {
            get { return enabledValue && !Finished; }
            set
            {
                baseTime = Finished ? 0f : RawTime;
                baseClock = Time.time;
                enabledValue = value;
            }
        }

        public float speed
        {
            get { return speedValue; }
            set { baseTime = RawTime; baseClock = Time.time; speedValue = value; }
        }

        public float time
        {
            get
            {
                float t = RawTime;
                if (length <= 0f) return t;
                switch (EffectiveWrap)
                {
                    case WrapMode.Loop: return t - (float)Math.Floor(t / length) * length;
                    case WrapMode.PingPong: return Mathf.PingPong(t, length);
                    case WrapMode.ClampForever: return Mathf.Clamp(t, 0f, length);
                    default: return Finished ? 0f : t;
                }
            }
            set { baseTime = value; baseClock = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        WrapMode wrapModeValue = WrapMode.Default;

        // Clips are stored with their names so that clones keep them; the states are made per
        // component on first use.
        List<AnimationClip> clips = new List<AnimationClip>();
        List<string> clipNames = new List<string>();
        [NonSerialized] List<AnimationState> stateList;

        List<AnimationState> States
        {
            get
            {
                if (stateList == null || stateList.Count != clips.Count || (stateList.Count > 0 && !ReferenceEquals(stateList[0].owner, this)))
                {
                    stateList = new List<AnimationState>();
                    for (int i = 0; i < clips.Count; i++) stateList.Add(new AnimationState(this, clips[i], clipNames[i]));
                }
                return stateList;
            }
        }

        // Setting it sets the wrap mode of every state, as in the engine.
        public WrapMode wrapMode
        {
            get { return wrapModeValue; }
            set { wrapModeValue = value; foreach (AnimationState s in States) s.wrapMode = value; }
        }

        // The state of that name, or null.
        public AnimationState this[string name]
        {
            get { return States.Find(s => s.name == name); }
        }

        public int GetClipCount() { return clips.Count; }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            clips.Add(clip);
            clipNames.Add(newName);
            List<AnimationState> states = States;
            if (states.Count == clips.Count - 1) states.Add(new AnimationState(this, clip, newName));
            if (wrapModeValue != WrapMode.Default) this[newName].wrapMode = wrapModeValue;
            if (this.clip == null) this.clip = clip;
        }

        public void RemoveClip(string clipName)
        {
            int i = clipNames.IndexOf(clipName);
            if (i < 0) return;
            List<AnimationState> states = States;
            clips.RemoveAt(i);
            clipNames.RemoveAt(i);
            states.RemoveAt(i);
        }

        public bool isPlaying { get { return isActiveAndEnabled && States.Exists(s => s.enabled); } }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && isActiveAndEnabled && s.enabled;
        }

        public bool Play() { return clip != null && Play(clip.name, PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        // Stops the other states (of the same layer) and plays this one from the start at full
        // weight; false when there is no such state.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in States)
            {
                if (s == state || (mode == PlayMode.StopSameLayer && s.layer != state.layer)) continue;
                s.enabled = false;
                s.time = 0f;
                s.weight = 0f;
            }
            state.enabled = false;
            state.time = 0f;
            state.weight = 1f;
            state.enabled = true;
            return true;
        }

        public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
        public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

        // Sets the state's weight to targetWeight (at once, not over fadeLength) and lets it play;
        // the other states are left alone.
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState state = this[animation];
            if (state == null) return;
            state.weight = targetWeight;
            state.enabled = true;
        }

        public void Stop()
        {
            foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s == null) return;
            s.enabled = false;
            s.time = 0f;
        }

        public void Rewind()
        {
            foreach (AnimationState s in States) s.time = 0f;
        }

        public void Rewind(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.time = 0f;
        }

        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

        void Awake()
        {
            if (wrapModeValue != WrapMode.Default) wrapMode = wrapModeValue;
        }

        void Start()
        {
            if (playAutomatically && clip != null && this[clip.name] != null) Play(clip.name);
        }
    }

    // Keeps the parameters the game sets; a trigger stays set until ResetTrigger (or reads as a bool).
    public class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed = 1f;
        public bool applyRootMotion;

        // The last state asked for with Play or CrossFade.
        public string currentStateName { get; private set; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }

        public void Play(string stateName) { currentStateName = stateName; }
        public void Play(string stateName, int layer) { currentStateName = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentStateName = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { currentStateName = stateName; }
    }
}
