// Stand-in for UnityEngine.Animator and RuntimeAnimatorController (Unity engine, not available here): holds the
// parameters and the state last played; a state's normalizedTime counts its (1 second) length in game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        internal float time;

        public float normalizedTime { get { return time; } }
        /// <summary>
        /// The length, speed and loop values are fixed here, where Unity reports those of the clip
        /// the state plays.
        /// </summary>
        public float length { get { return 1f; } }
        public float speed { get { return 1f; } }
        public bool loop { get { return false; } }
        public int shortNameHash { get { return Animator.StringToHash(name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (name ?? "")); } }

        public bool IsName(string name)
        {
            return name == this.name || name == "Base Layer." + this.name;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string state;
        float stateStart;

        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;

        public static int StringToHash(string name)
        {
            int h = 0;
            foreach (char c in name) h = h * 31 + c;
            return h;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            stateStart = Time.time - normalizedTime / (speed != 0 ? speed : 1f);
        }

        /// <summary>
        /// The layerIndex is ignored, and so is Play's layer: one state is kept for the whole
        /// animator.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = state, time = state == null ? 0f : (Time.time - stateStart) * speed };
        }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) ? v : triggers.Contains(name); }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void Rebind() { floats.Clear(); ints.Clear(); bools.Clear(); triggers.Clear(); state = null; }
    }
}
