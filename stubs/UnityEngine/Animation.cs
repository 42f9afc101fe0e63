// Stand-in for Unity's animation (Animator, legacy Animation): no skeletons; they keep the state that is played
// and how far into it they are (each state is taken as one second long).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state == name || (state != null && state.EndsWith("." + name));
    }

    public class Animator : Behaviour
    {
        string state = "";
        float startedAt;
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public string CurrentState => state;
        public void Play(string name) => Play(name, -1);
        public void Play(string name, int layer) { state = name; startedAt = Time.time; }
        public void CrossFade(string name, float duration) => Play(name);
        public void CrossFade(string name, float duration, int layer, float normalizedTime) { Play(name); startedAt -= normalizedTime; }
        /// <summary>
        /// This jumps straight to a state of the trigger's name; Unity's sets a trigger parameter
        /// that only the controller's transitions act on.
        /// </summary>
        public void SetTrigger(string name) => Play(name);
        public void StopPlayback() { }
        /// <summary>
        /// This is always false here; in Unity it is true while a crossfade or transition is
        /// blending.
        /// </summary>
        public bool IsInTransition(int layer) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { state = state, normalizedTime = (Time.time - startedAt) * speed };
    }

    public class AnimationState { public float speed { get; set; } = 1f; }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        float startedAt;
        public AnimationState this[string name] { get { if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState(); return s; } }
        public bool isPlaying => playing != null && Time.time - startedAt < 1f;
        /// <summary>As in Unity, a state that is already playing is not rewound.</summary>
        public bool Play(string name) { if (!IsPlaying(name)) { playing = name; startedAt = Time.time; } return true; }
        public void CrossFade(string name) => Play(name);
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == name) playing = null; }
        public bool IsPlaying(string name) => isPlaying && playing == name;
    }
}
