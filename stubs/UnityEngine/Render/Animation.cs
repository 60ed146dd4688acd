// Stand-in for the Unity engine's animation: Animator keeps its parameters and current state as set;
// the state machine behaviours attached to a state hear when that state is entered or left.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Animations;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public int shortNameHash { get { return Animator.StringToHash(stateName ?? ""); } }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return name == stateName || name == "Base Layer." + stateName; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        // Behaviours as the Player attached them, per state; each animator (and each clone) gets its own copies.
        List<string> behaviourStates = new List<string>();
        List<StateMachineBehaviour> behaviourTemplates = new List<StateMachineBehaviour>();
        [NonSerialized] StateMachineBehaviour[] behaviours;
        [NonSerialized] string state;
        [NonSerialized] float stateTime;

        public float speed { get; set; } = 1f;

        /// <summary>A stable hash of a name (FNV-1a); the name is remembered so a hash can be read back.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            lock (hashNames) hashNames[(int)h] = name;
            return (int)h;
        }
        static string HashName(int hash) { string n; lock (hashNames) return hashNames.TryGetValue(hash, out n) ? n : hash.ToString(); }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }
        // A trigger stays set until the Player's transition consumes it (GetBool reads it; SetBool(false) clears it).
        public void SetTrigger(string name) { SetBool(name, true); }

        public void Play(int stateNameHash, int layer, float normalizedTime) { EnterState(HashName(stateNameHash), normalizedTime); }
        public void Update(float deltaTime) { stateTime += deltaTime * speed; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = state, normalizedTime = stateTime }; }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return Behaviours().OfType<T>().ToArray(); }

        StateMachineBehaviour[] Behaviours()
        {
            if (behaviours == null) behaviours = behaviourTemplates.Select(b => b == null ? null : Instantiate(b)).ToArray();
            return behaviours;
        }

        /// <summary>Attaches a state machine behaviour to a state (the Player builds the controller this way).</summary>
        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            behaviourStates.Add(stateName);
            behaviourTemplates.Add(behaviour);
            behaviours = null;
        }

        /// <summary>The state the animator is in (null before any).</summary>
        public string currentState { get { return state; } }

        /// <summary>Leaves the current state and enters another, telling the behaviours of both.</summary>
        public void EnterState(string stateName, float normalizedTime = 0f)
        {
            var list = Behaviours();
            var old = GetCurrentAnimatorStateInfo(0);
            if (state != null)
                for (int i = 0; i < list.Length; i++)
                    if (behaviourStates[i] == state && list[i] != null) list[i].OnStateExit(this, old, 0);
            state = stateName; stateTime = normalizedTime;
            var info = GetCurrentAnimatorStateInfo(0);
            for (int i = 0; i < list.Length; i++)
                if (behaviourStates[i] == stateName && list[i] != null) list[i].OnStateEnter(this, info, 0);
        }
    }
}

namespace UnityEngine.Animations
{
    public struct AnimatorControllerPlayable { }
}
