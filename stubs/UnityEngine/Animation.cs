// Stand-in for Unity's engine: Animator (a bag of parameters), legacy Animation with its states and clips, AnimationCurve.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, AnimatorControllerParameter> kinds = new Dictionary<string, AnimatorControllerParameter>();
        Dictionary<string, float> values = new Dictionary<string, float>();

        public AnimatorControllerParameter[] parameters
        {
            get { return new List<AnimatorControllerParameter>(kinds.Values).ToArray(); }
        }

        /// <summary>
        /// A parameter not yet defined is created on first set. In Unity, parameters come from the
        /// controller, and setting an unknown one only logs a warning.
        /// </summary>
        void Set(string name, AnimatorControllerParameterType type, float value)
        {
            if (!kinds.ContainsKey(name))
                kinds[name] = new AnimatorControllerParameter { name = name, type = type };
            values[name] = value;
        }

        internal override Object EngineClone()
        {
            Animator copy = (Animator)base.EngineClone();
            copy.kinds = new Dictionary<string, AnimatorControllerParameter>(kinds);
            copy.values = new Dictionary<string, float>(values);
            return copy;
        }

        float Get(string name)
        {
            float v;
            return values.TryGetValue(name, out v) ? v : 0f;
        }

        public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public float GetFloat(string name) { return Get(name); }
        public int GetInteger(string name) { return (int)Get(name); }
        /// <summary>
        /// The trigger stays set until ResetTrigger, since no state machine consumes it here as
        /// Unity's transitions do.
        /// </summary>
        public void SetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 1f); }
        public void ResetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 0f); }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// Interpolates linearly between keys, unlike Unity, which shapes each segment with the
        /// keys' tangents. Before the first key and after the last, the end value is held.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationClip : Object
    {
        internal class Binding
        {
            public string path;
            public string property;
            public AnimationCurve curve;
        }

        internal readonly List<Binding> curves = new List<Binding>();

        public float length
        {
            get
            {
                float end = 0f;
                foreach (Binding b in curves)
                    if (b.curve.keys.Length > 0)
                        end = Mathf.Max(end, b.curve.keys[b.curve.keys.Length - 1].time);
                return curves.Count == 0 ? 1f : end;
            }
        }

        // Transform curves only: "localPosition.x", "localScale.y", "localEulerAngles.z" and the like.
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(b => b.path == relativePath && b.property == propertyName);
            if (curve != null)
                curves.Add(new Binding { path = relativePath, property = propertyName, curve = curve });
        }

        internal void SampleAnimation(Transform root, float time)
        {
            foreach (Binding b in curves)
            {
                Transform t = b.path == "" ? root : root.Find(b.path);
                if (t == null)
                    continue;
                string[] parts = b.property.Split('.');
                Vector3 v = parts[0] == "localPosition" ? t.localPosition : parts[0] == "localScale" ? t.localScale : t.localEulerAngles;
                v["xyz".IndexOf(parts[1])] = b.curve.Evaluate(time);
                if (parts[0] == "localPosition")
                    t.localPosition = v;
                else if (parts[0] == "localScale")
                    t.localScale = v;
                else
                    t.localEulerAngles = v;
            }
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1f;
        public bool enabled;

        public float length { get { return clip.length; } }

        internal object MemberwiseCopy()
        {
            return MemberwiseClone();
        }

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }

        internal float SampleTime()
        {
            return Mathf.Clamp(time, 0f, length);
        }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();

        // Each copy plays its own states.
        internal override Object EngineClone()
        {
            Animation copy = (Animation)base.EngineClone();
            copy.states = states.ConvertAll(s => (AnimationState)s.MemberwiseCopy());
            return copy;
        }

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
        }

        // As Unity: the other states stop and rewind; the played one keeps its time.
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
                return false;
            foreach (AnimationState s in states)
                if (s != state)
                    Stop(s);
            state.enabled = true;
            return true;
        }

        static void Stop(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null)
                Stop(s);
        }

        internal override void EngineFrame()
        {
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.enabled)
                    continue;
                s.time += Time.deltaTime * s.speed;
                s.clip.SampleAnimation(transform, s.SampleTime());
                // Every state ends as with Unity's WrapMode.Once, stopped and rewound. This stub
                // has no wrap modes, so nothing loops or holds its last frame.
                if (s.time > s.length || s.time < 0f)
                    Stop(s);
            }
        }
    }
}
