// Stand-in for the Unity engine's animation: Animator and Animation keep the state the game asks for,
// AnimationCurve evaluates its keys. Nothing moves by itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;
        public bool IsName(string name) => state == name || state != null && state.EndsWith("." + name);
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> pars = new Dictionary<string, object>();
        string state = "";
        float stateStart;
        public void Play(string s) { state = s; stateStart = Time.time; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, time = Time.time - stateStart };
        /// <summary>
        /// The value is only stored; unlike Unity's Animator, no parameter ever moves this one to
        /// another state.
        /// </summary>
        public void SetBool(string n, bool v) => pars[n] = v;
    }

    public class Animation : Behaviour
    {
        string playing;
        readonly List<string> queue = new List<string>();
        public void PlayQueued(string n) { if (playing == null) playing = n; else queue.Add(n); }
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }
    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public int length => keys.Length;
        public Keyframe this[int i] => keys[i];
        // Cubic Hermite between neighbouring keys, clamped outside them.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[^1].time) return keys[^1].value;
            int i = 0; while (keys[i + 1].time < t) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }
}
