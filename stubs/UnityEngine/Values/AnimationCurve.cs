// Stands in for the Unity engine: UnityEngine.Keyframe and UnityEngine.AnimationCurve.
using System;

namespace UnityEngine
{
    /// <summary>
    /// One key of a curve: its time, value and tangents (zero unless given).
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent) : this()
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    /// <summary>
    /// A curve through keys, evaluated with Unity's cubic Hermite between keys and clamped outside them.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyArray;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])keyArray.Clone(); }
            set
            {
                keyArray = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(keyArray, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return keyArray.Length; } }

        public float Evaluate(float time)
        {
            int n = keyArray.Length;
            if (n == 0) return 0f;
            // Times outside the keys always clamp to the end values here; Unity follows the
            // curve's preWrapMode and postWrapMode, which this stub does not have.
            if (time <= keyArray[0].time) return keyArray[0].value;
            if (time >= keyArray[n - 1].time) return keyArray[n - 1].value;

            int i = 1;
            while (keyArray[i].time < time) i++;
            Keyframe k0 = keyArray[i - 1];
            Keyframe k1 = keyArray[i];

            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;

            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float a = 2f * t3 - 3f * t2 + 1f;
            float b = t3 - 2f * t2 + t;
            float c = t3 - t2;
            float d = -2f * t3 + 3f * t2;
            return a * k0.value + b * m0 + c * m1 + d * k1.value;
        }
    }
}
