// Stand-in for the engine's Animator: a plain state machine whose states and transitions the scene
// defines (AnimatorController, the stand-in's host part). States are named as the scripts hash
// them ("Base Layer.ShootRay") and have a length; a transition leaves a state, or any state, on a
// trigger, an int or a bool parameter, or when the state's time is up. One transition a frame,
// none into the current state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimatorController
    {
        public class State
        {
            public string name;
            public int hash;
            public float length;
        }

        public class Transition
        {
            public State from;
            public State to;
            public string trigger;
            public string intName;
            public int intValue;
            public string boolName;
            public bool boolValue;
            public bool onTimeUp;
        }

        public readonly List<State> states = new List<State>();
        public readonly List<Transition> transitions = new List<Transition>();

        /// <summary>Adds a state; the first one added is where the Animator starts.</summary>
        public AnimatorController AddState(string name, float length = 1f)
        {
            states.Add(new State { name = name, hash = Animator.StringToHash(name), length = length });
            return this;
        }

        /// <summary>
        /// Adds a transition from the named state, or from any state when from is null, on a
        /// trigger ("isAttack"), an int ("state=2"), a bool ("isDie=true"), or when from's time is
        /// up (condition null).
        /// </summary>
        public AnimatorController AddTransition(string from, string to, string condition = null)
        {
            Transition t = new Transition { from = Find(from), to = Find(to), onTimeUp = condition == null };
            if (condition != null && condition.Contains("="))
            {
                string[] parts = condition.Split('=');
                if (parts[1] == "true" || parts[1] == "false")
                {
                    t.boolName = parts[0];
                    t.boolValue = parts[1] == "true";
                }
                else
                {
                    t.intName = parts[0];
                    t.intValue = int.Parse(parts[1]);
                }
            }
            else
            {
                t.trigger = condition;
            }
            transitions.Add(t);
            return this;
        }

        State Find(string name)
        {
            return name == null ? null : states.Find(s => s.name == name) ?? throw new KeyNotFoundException(name);
        }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        public AnimatorController controller;
        public float speed = 1f;

        AnimatorController.State current;
        float stateTime;
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>A stable hash of a state or parameter name.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            return ints.TryGetValue(name, out int value) ? value : 0;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Begin();
            return new AnimatorStateInfo
            {
                nameHash = current == null ? 0 : current.hash,
                normalizedTime = current == null || current.length <= 0 ? 0 : stateTime / current.length
            };
        }

        void Begin()
        {
            if (current == null && controller != null && controller.states.Count > 0)
            {
                current = controller.states[0];
                stateTime = 0;
            }
        }

        internal void Tick(float deltaTime)
        {
            Begin();
            if (current == null)
            {
                return;
            }
            stateTime += deltaTime * speed;
            foreach (AnimatorController.Transition t in controller.transitions)
            {
                if ((t.from == null || t.from == current) && t.to != current && Holds(t))
                {
                    if (t.trigger != null)
                    {
                        triggers.Remove(t.trigger);
                    }
                    current = t.to;
                    stateTime = 0;
                    return;
                }
            }
        }

        bool Holds(AnimatorController.Transition t)
        {
            if (t.trigger != null)
            {
                return triggers.Contains(t.trigger);
            }
            if (t.intName != null)
            {
                return GetInteger(t.intName) == t.intValue;
            }
            if (t.boolName != null)
            {
                return bools.TryGetValue(t.boolName, out bool value) && value == t.boolValue;
            }
            return t.onTimeUp && stateTime >= current.length;
        }
    }
}
