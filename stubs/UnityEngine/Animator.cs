// Stand-in for Unity's animation system (Animator, controllers, states, clips, animation events, StateMachineBehaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public object parameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public float length;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class AnimatorState
    {
        public string name;
        public AnimationClip clip;
        public string next;
        internal List<Func<StateMachineBehaviour>> behaviours = new List<Func<StateMachineBehaviour>>();

        public void AddEvent(float time, string function, object arg = null)
        {
            int i = clip.events.FindIndex(e => e.time > time);
            clip.events.Insert(i < 0 ? clip.events.Count : i, new AnimationEvent { time = time, functionName = function, parameter = arg });
        }

        public void AddBehaviour<T>() where T : StateMachineBehaviour, new() => behaviours.Add(() => new T());
    }

    public class RuntimeAnimatorController : Object
    {
        public string defaultState;
        internal List<(string from, string condition, string to)> transitions = new List<(string, string, string)>();
        Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();

        public AnimatorState AddState(string name, float length, bool loop = false, string next = null)
        {
            AnimatorState s = new AnimatorState { name = name, next = next };
            s.clip = new AnimationClip { name = name, length = length, isLooping = loop };
            states[name] = s;
            defaultState ??= name;
            return s;
        }

        public void AddTransition(string from, string condition, string to) => transitions.Add((from, condition, to));

        public AnimatorState GetState(string name) => name != null && states.TryGetValue(name, out AnimatorState s) ? s : null;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;

        AnimatorState m_State;
        float m_Time;
        bool m_Fresh;
        AnimatorState m_Pending;
        float m_PendingTime;
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        HashSet<string> m_Triggers = new HashSet<string>();
        Dictionary<AnimatorState, List<StateMachineBehaviour>> m_Behaviours = new Dictionary<AnimatorState, List<StateMachineBehaviour>>();

        public string CurrentState => m_State?.name;

        /// <summary>
        /// The layer argument is ignored; this stub plays one layer and passes layer index 0 to
        /// every StateMachineBehaviour call, where Unity uses the layer given.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimatorState s = runtimeAnimatorController?.GetState(stateName);
            if (s == null)
            {
                Debug.LogWarning("Animator.Play: no state '" + stateName + "' on " + name);
                return;
            }
            m_Pending = s;
            m_PendingTime = normalizedTime;
        }

        /// <summary>
        /// Any name is stored or read here, an unknown bool reading false; Unity's Animator logs a
        /// warning for a parameter its controller does not define.
        /// </summary>
        public void SetBool(string name, bool value) => m_Bools[name] = value;

        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool v) && v;

        /// <summary>
        /// Floats are stored but no transition here reads them, as this stub's conditions test only
        /// bools and triggers, unlike Unity's float conditions.
        /// </summary>
        public void SetFloat(string name, float value) => m_Floats[name] = value;

        public void SetTrigger(string name) => m_Triggers.Add(name);

        public void ResetTrigger(string name) => m_Triggers.Remove(name);

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return m_State == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = m_State.clip } };
        }

        AnimatorStateInfo Info(AnimatorState s)
        {
            float len = s.clip.length;
            // normalizedTime here never passes 1: a looping clip's time wraps each loop and a
            // finished clip's time stops at its length, while Unity's keeps growing past 1. A
            // zero-length clip reads as 1.
            return new AnimatorStateInfo { name = s.name, length = len, normalizedTime = len > 0 ? m_Time / len : 1 };
        }

        internal void EngineUpdate()
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c == null)
            {
                return;
            }
            if (m_Pending != null)
            {
                AnimatorState s = m_Pending;
                m_Pending = null;
                bool restart = !float.IsNegativeInfinity(m_PendingTime);
                if (s != m_State || restart)
                {
                    Enter(s, restart ? m_PendingTime * s.clip.length : 0);
                }
            }
            else if (m_State == null)
            {
                AnimatorState s = c.GetState(c.defaultState);
                if (s == null)
                {
                    return;
                }
                Enter(s, 0);
            }
            else
            {
                // Transitions here switch state at once, with none of the blend time or exit-time
                // condition that Unity's transitions can have.
                AnimatorState to = Transition(c);
                if (to != null)
                {
                    Enter(to, 0);
                }
            }
            Advance(Time.deltaTime * speed);
        }

        AnimatorState Transition(RuntimeAnimatorController c)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                foreach ((string from, string cond, string to) in c.transitions)
                {
                    AnimatorState target = c.GetState(to);
                    if ((pass == 0 ? from != null : from != m_State.name) || target == null)
                    {
                        continue;
                    }
                    bool self = pass == 0 && target == m_State;
                    if (cond.StartsWith("!"))
                    {
                        if (!self && !GetBool(cond.Substring(1)))
                        {
                            return target;
                        }
                    }
                    else if (m_Triggers.Remove(cond) || (!self && GetBool(cond)))
                    {
                        return target;
                    }
                }
            }
            return null;
        }

        void Enter(AnimatorState s, float time)
        {
            if (m_State != null)
            {
                Behaviours(m_State, 2);
            }
            m_State = s;
            m_Time = time;
            m_Fresh = true;
            Behaviours(s, 0);
        }

        void Advance(float dt)
        {
            AnimatorState s = m_State;
            AnimationClip clip = s.clip;
            float from = m_Time, to = m_Time + dt;
            bool fresh = m_Fresh, ended = false;
            m_Fresh = false;
            if (clip.isLooping && clip.length > 0)
            {
                while (to >= clip.length)
                {
                    Fire(clip, from, clip.length, fresh);
                    from = 0;
                    to -= clip.length;
                    fresh = true;
                }
            }
            else if (to >= clip.length)
            {
                to = clip.length;
                ended = true;
            }
            Fire(clip, from, to, fresh);
            m_Time = to;
            Behaviours(s, 1);
            AnimatorState next = ended ? runtimeAnimatorController.GetState(s.next) : null;
            if (next != null)
            {
                Enter(next, 0);
            }
        }

        void Fire(AnimationClip clip, float from, float to, bool fromIncluded)
        {
            foreach (AnimationEvent e in clip.events)
            {
                if ((e.time > from || (fromIncluded && e.time == from)) && e.time <= to)
                {
                    gameObject.Message(e.functionName, e.parameter == null ? new object[0] : new[] { e.parameter });
                }
            }
        }

        void Behaviours(AnimatorState s, int call)
        {
            if (s.behaviours.Count == 0)
            {
                return;
            }
            if (!m_Behaviours.TryGetValue(s, out List<StateMachineBehaviour> list))
            {
                list = s.behaviours.ConvertAll(make => make());
                m_Behaviours[s] = list;
            }
            AnimatorStateInfo info = Info(s);
            foreach (StateMachineBehaviour b in list)
            {
                try
                {
                    if (call == 0)
                    {
                        b.OnStateEnter(this, info, 0);
                    }
                    else if (call == 1)
                    {
                        b.OnStateUpdate(this, info, 0);
                    }
                    else
                    {
                        b.OnStateExit(this, info, 0);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
