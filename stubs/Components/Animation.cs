// Stand-in for UnityEngine's legacy Animation (with AnimationState, AnimationClip, AnimationEvent, WrapMode) and the Animator: clip states and parameters kept on the simulated clock; nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        // Seconds; set by whoever makes the clip.
        public float length;
    }

    public class AnimationEvent
    {
        public Object objectReferenceParameter;
    }

    // One clip's playback inside an Animation. While enabled its time runs with Time.time times
    // speed; with WrapMode.Once (or Default) it stops by itself at the clip's end and rewinds.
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
        WrapMode wrapModeValue;

        // A state that ran to its end stops there, so a new wrap mode does not start it again.
        public WrapMode wrapMode
        {
            get { return wrapModeValue; }
            set { if (Finished) enabled = false; wrapModeValue = value; }
        }
        public float length { get { return clip != null ? clip.length : 0f; } }

        float RawTime { get { return enabledValue ? baseTime + (Time.time - baseClock) * speedValue : baseTime; } }

        bool Finished
        {
            get
            {
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
                if (!enabledValue || length <= 0f || (mode != WrapMode.Default && mode != WrapMode.Once)) return false;
                return speedValue >= 0f ? RawTime >= length : RawTime <= 0f;
            }
        }

        // Switching keeps the time reached; a state that ran to its end starts again from 0.
        public bool enabled
        {
            get { return enabledValue && !Finished; }
            set { baseTime = Finished ? 0f : RawTime; baseClock = Time.time; enabledValue = value; }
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
                if (Finished) return 0f;
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
                return mode == WrapMode.Loop && length > 0f ? Mathf.Repeat(RawTime, length) : RawTime;
            }
            set { baseTime = value; baseClock = Time.time; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        WrapMode wrapModeValue = WrapMode.Default;
        List<AnimationState> states = new List<AnimationState>();

        // Setting it sets the wrap mode of every state, as in the engine.
        public WrapMode wrapMode
        {
            get { return wrapModeValue; }
            set { wrapModeValue = value; foreach (AnimationState s in states) s.wrapMode = value; }
        }

        // The state of that name, or null.
        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && isActiveAndEnabled && s.enabled;
        }

        // Stops the other states and plays this one from the start; false when there is no such
        // state.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
            state.enabled = true;
            return true;
        }

        // Lets the state play (no weight is kept; fadeLength is ignored); the other states are
        // left alone.
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            AnimationState state = this[animation];
            if (state == null) return;
            if (!state.enabled) state.enabled = true;
        }

        public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState(this, clip, newName)); }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s == null) return;
            s.enabled = false;
            s.time = 0f;
        }

        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
    }

    // Keeps the parameters the game sets; a trigger as a bool that stays set.
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { bools[name] = true; }
        public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
    }
}
