// Stand-in for the Unity engine's animation: Animator and Animation keep the state the game asks for,
// AnimationCurve evaluates its keys. Nothing moves by itself.
using System.Collections.Generic;
using System.Linq;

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
        public void Play(string s, int layer) => Play(s);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, time = Time.time - stateStart };
        public void SetBool(string n, bool v) => pars[n] = v;
        public void SetTrigger(string n) => pars[n] = true;
    }

    public class AnimationClip : Object { public float length { get; set; } = 1f; }
    public class Animation : Behaviour
    {
        string playing;
        readonly List<string> queue = new List<string>();
        public AnimationClip clip { get; set; }
        public bool isPlaying => playing != null;
        public bool Play() { playing = clip?.name ?? ""; return true; }
        public bool Play(string n) { playing = n; return true; }
        public bool IsPlaying(string n) => playing == n;
        public void PlayQueued(string n) { if (playing == null) playing = n; else queue.Add(n); }
        public void Stop() { playing = null; queue.Clear(); }
        public void Stop(string n) { if (playing == n) playing = null; }
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }
    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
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
