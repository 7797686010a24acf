// Stand-in for UnityEngine.AnimationCurve and Keyframe: keys with tangents, evaluated as the engine's Hermite curve, held flat outside the keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyArray = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // A copy of the keys, sorted by time; setting replaces them all.
        public Keyframe[] keys
        {
            get { return (Keyframe[])keyArray.Clone(); }
            set
            {
                keyArray = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(keyArray, (a, b) => a.time.CompareTo(b.time));
            }
        }

        // Between two keys: Hermite interpolation with the first key's out tangent and the second's
        // in tangent, so a straight line when the tangents equal the slope (Linear) and an ease when
        // they are 0 (EaseInOut, and keys made with Keyframe(time, value)). Before the first key and
        // after the last the end values hold.
        public float Evaluate(float time)
        {
            int n = keyArray.Length;
            if (n == 0) return 0f;
            if (time <= keyArray[0].time) return keyArray[0].value;
            if (time >= keyArray[n - 1].time) return keyArray[n - 1].value;
            int i = 1;
            while (keyArray[i].time < time) i++;
            Keyframe k0 = keyArray[i - 1], k1 = keyArray[i];
            float dt = k1.time - k0.time;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
                + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
