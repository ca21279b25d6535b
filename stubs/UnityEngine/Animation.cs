// Stand-in for the engine's legacy Animation component: named states with time, speed, length,
// layer and wrap mode; Play, CrossFade, queued plays and Stop. No curves: nothing is moved by clips.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode = WrapMode.Once;
        public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Once) { this.name = name; this.length = length; this.wrapMode = wrapMode; }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1, weight;
        public bool enabled;
        public int layer;
        public WrapMode wrapMode;
        public float length => clip.length;
        internal string queuedOf;
        internal bool waiting;
        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationCullingType cullingType;

        internal override void OnCloned() => states = states.Select(s => s.Copy()).ToList();

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name && s.queuedOf == null);

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
        }
        public void RemoveClip(string name) => states.RemoveAll(s => s.name == name || s.queuedOf == name);
        public AnimationClip GetClip(string name) => this[name]?.clip;

        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string name) => states.Any(s => s.enabled && (s.name == name || s.queuedOf == name));

        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) return false;
            foreach (var o in states.Where(o => o != s && o.layer == s.layer && o.enabled).ToList()) StopState(o);
            s.enabled = true;
            s.weight = 1;
            return true;
        }
        /// <summary>
        /// Unity's CrossFade fades the named state in over 0.3 seconds by default while fading
        /// others out; this stub switches at once, exactly as Play does.
        /// </summary>
        public bool CrossFade(string name) => Play(name);

        public AnimationState PlayQueued(string name, QueueMode mode)
        {
            var s = this[name];
            if (s == null) return null;
            var q = s.Copy();
            q.queuedOf = name; q.time = 0; q.speed = 1; q.weight = 1;
            q.waiting = mode == QueueMode.CompleteOthers && states.Any(o => o.enabled);
            q.enabled = !q.waiting;
            states.Add(q);
            return q;
        }

        public void Stop() { foreach (var s in states.ToList()) StopState(s); }
        public void Stop(string name) { foreach (var s in states.Where(s => s.name == name || s.queuedOf == name).ToList()) StopState(s); }

        void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0;
            if (s.queuedOf != null) states.Remove(s);
        }

        internal void Advance(float dt)
        {
            foreach (var s in states.Where(s => s.enabled).ToList())
            {
                s.time += s.speed * dt;
                if (s.wrapMode == WrapMode.Loop) { if (s.length > 0) s.time = ((s.time % s.length) + s.length) % s.length; }
                else if (s.time > s.length || s.time < 0) StopState(s);
            }
            if (!states.Any(s => s.enabled))
                foreach (var q in states.Where(s => s.waiting).ToList()) { q.waiting = false; q.enabled = true; }
        }
    }
}
