// Stand-in for Unity's Animator (parameters and the state last played; the controller's clips play with the frames and fire their AnimationEvents by name),
// AnimationClip with its AnimationEvents, RuntimeAnimatorController, AnimationCurve with Keyframe, and Gradient.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal string state = "";

        AnimationClip clip;
        float clipTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; Begin(runtimeAnimatorController?.Find(stateName)); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        // Leaves the recorder's playback mode, which this stand-in never enters.
        public void StopPlayback() { }

        // The controller's first clip is its entry state: it plays from the start each time the animator is enabled.
        void OnEnable() { if (runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0) Begin(runtimeAnimatorController.animationClips[0]); }

        void Begin(AnimationClip next)
        {
            clip = next;
            clipTime = 0f;
        }

        // Advances the playing clip and sends each event it passes to the object's components by its function name; the clip stops at its end.
        void Update()
        {
            if (clip == null) return;
            var playing = clip;
            float from = clipTime;
            clipTime += Time.deltaTime;
            bool end = clipTime >= playing.length;
            if (end) clip = null;
            foreach (var e in playing.events)
                if (e.time >= from && (e.time < clipTime || end))
                    gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class AnimationEvent
    {
        public string functionName = "";
        public string stringParameter = "";
        public float time;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        // Without curves, a clip lasts until its last event.
        public float length { get { return eventList.Count == 0 ? 0f : eventList.Max(e => e.time); } }
        public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList.Clear(); eventList.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
    }

    // The animator controller asset: its states' clips, the first one the entry state.
    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] clips = new AnimationClip[0];
        public AnimationClip[] animationClips { get { return clips; } }
        internal AnimationClip Find(string name) { return clips.FirstOrDefault(c => c.name == name); }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys)
        {
            m_Curve = (Keyframe[])keys.Clone();
            Array.Sort(m_Curve, (a, b) => a.time.CompareTo(b.time));
        }

        // Cubic Hermite between the keys around the time, clamped to the first and last key.
        public float Evaluate(float time)
        {
            var k = m_Curve;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 1;
            while (k[i].time < time) i++;
            Keyframe a = k[i - 1], b = k[i];
            float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            var c = Blend(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => m_ColorKeys[i].color, time, Color.white);
            var a = Blend(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Color(m_AlphaKeys[i].alpha, 0f, 0f), time, Color.white).r;
            return new Color(c.r, c.g, c.b, a);
        }

        static Color Blend(int count, Func<int, float> timeOf, Func<int, Color> valueOf, float t, Color fallback)
        {
            if (count == 0) return fallback;
            if (t <= timeOf(0)) return valueOf(0);
            for (int i = 1; i < count; i++)
                if (t <= timeOf(i)) return Color.Lerp(valueOf(i - 1), valueOf(i), (t - timeOf(i - 1)) / (timeOf(i) - timeOf(i - 1)));
            return valueOf(count - 1);
        }
    }
}
