// Stand-in for Unity's Animator: no curves, only named states with a length, animation events (a method sent
// to the object with SendMessage when the state's time passes it) and transitions on triggers and bools,
// which the host sets up as the scene's animator controller would. Also the engine's animation step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class State
        {
            public string name;
            public float length;
            public bool loop;
            public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
        }

        class Transition
        {
            public string from, condition, to;
            public bool atEnd;
        }

        List<State> states = new List<State>();
        List<Transition> transitions = new List<Transition>();

        /// <summary>The state entered when the Animator is enabled or activated; the first added state when null.</summary>
        public string defaultState;
        public float speed = 1f;

        [NonSerialized] bool entered;
        [NonSerialized] State current;
        [NonSerialized] float stateTime;
        [NonSerialized] float firedUpTo;
        [NonSerialized] int version;
        [NonSerialized] List<string> triggers;
        [NonSerialized] Dictionary<string, bool> bools;

        // ---- host side: the animator controller ----

        /// <summary>Adds (or redefines) a state of the given length in seconds.</summary>
        public void AddState(string state, float length, bool loop = false)
        {
            State s = Find(state);
            if (s == null)
                states.Add(s = new State { name = state });
            s.length = length;
            s.loop = loop;
        }

        /// <summary>When the state's time passes <paramref name="time"/>, <paramref name="method"/> is sent to this object.</summary>
        public void AddEvent(string state, float time, string method)
        {
            State s = Find(state);
            if (s == null)
                states.Add(s = new State { name = state, length = time });
            s.events.Add(new KeyValuePair<float, string>(time, method));
            s.events.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        /// <summary>
        /// From <paramref name="fromState"/> (null: from any state) to <paramref name="toState"/> when the trigger or
        /// bool <paramref name="condition"/> is set (null: no condition). With <paramref name="atEnd"/> the transition
        /// waits until the from-state has played to its end (a chain of one-shot states).
        /// </summary>
        public void AddTransition(string fromState, string condition, string toState, bool atEnd = false)
        {
            transitions.Add(new Transition { from = fromState, condition = condition, to = toState, atEnd = atEnd || condition == null });
        }

        /// <summary>The state playing (or about to play) now.</summary>
        public string CurrentState
        {
            get { return entered && current != null ? current.name : DefaultName(); }
        }

        // ---- script side ----

        /// <summary>
        /// Sets a trigger. A transition on it is taken at the next animation step; a trigger that no
        /// transition names but a state does plays that state.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (triggers == null) triggers = new List<string>();
            if (!triggers.Contains(name))
                triggers.Add(name);
        }

        /// <summary>Ignored on an inactive object, as Unity's Animator is not playing then.</summary>
        public void SetBool(string name, bool value)
        {
            if (!gameObject.activeInHierarchy) return;
            if (bools == null) bools = new Dictionary<string, bool>();
            bool old;
            bools.TryGetValue(name, out old);
            bools[name] = value;
            if (value && !old && !Named(name) && Find(name) != null)
                SetTrigger(name);
        }

        public bool GetBool(string name)
        {
            bool v;
            return bools != null && bools.TryGetValue(name, out v) && v;
        }

        /// <summary>Plays the state from time 0.</summary>
        public void Play(string stateName)
        {
            Enter(stateName);
        }

        void OnEnable() { entered = false; }

        void OnDisable()
        {
            entered = false;
            triggers = null;
            bools = null;
        }

        // ---- the animation step ----

        State Find(string name)
        {
            foreach (State s in states)
                if (s.name == name)
                    return s;
            return null;
        }

        bool Named(string condition)
        {
            foreach (Transition t in transitions)
                if (t.condition == condition)
                    return true;
            return false;
        }

        string DefaultName()
        {
            return defaultState ?? (states.Count > 0 ? states[0].name : null);
        }

        void Enter(string name)
        {
            current = Find(name) ?? new State { name = name };
            stateTime = 0f;
            firedUpTo = -1f;
            entered = true;
            version++;
        }

        bool Met(Transition t)
        {
            if (t.condition == null) return true;
            if (triggers != null && triggers.Contains(t.condition)) return true;
            return GetBool(t.condition);
        }

        Transition Next(bool atEnd)
        {
            foreach (Transition t in transitions)
            {
                if (t.atEnd != atEnd || !Met(t)) continue;
                if (t.from == null ? t.to == current.name : t.from != current.name) continue;
                return t;
            }
            return null;
        }

        void Take(Transition t, float time)
        {
            if (t.condition != null && triggers != null)
                triggers.Remove(t.condition);
            Enter(t.to);
            stateTime = time;
        }

        bool Alive()
        {
            return this != null && enabled && gameObject.activeInHierarchy;
        }

        internal void Advance(float delta)
        {
            if (!entered)
            {
                string first = DefaultName();
                if (first == null) return;
                Enter(first);
            }
            Transition now = Next(false);
            if (now != null)
                Take(now, 0f);
            else if (triggers != null)
                foreach (string trigger in triggers)
                    if (!Named(trigger) && Find(trigger) != null)
                    {
                        triggers.Remove(trigger);
                        Enter(trigger);
                        break;
                    }
            stateTime += delta;
            for (int hop = 0; hop < 100; hop++)
            {
                State s = current;
                if (!Fire(s, s.length > 0 ? Math.Min(stateTime, s.length) : stateTime))
                    return;
                if (stateTime < s.length)
                    return;
                if (s.loop)
                {
                    if (s.length <= 0) return;
                    stateTime -= s.length;
                    firedUpTo = -1f;
                    continue;
                }
                Transition end = Next(true);
                if (end == null)
                {
                    stateTime = s.length;
                    return;
                }
                Take(end, stateTime - s.length);
            }
        }

        /// <summary>Sends the events of the state up to time <paramref name="until"/>; false when one changed the state or switched this off.</summary>
        bool Fire(State s, float until)
        {
            int v = version;
            foreach (KeyValuePair<float, string> e in s.events.ToArray())
            {
                if (e.Key <= firedUpTo || e.Key > until) continue;
                firedUpTo = e.Key;
                gameObject.SendMessage(e.Value);
                if (!Alive() || version != v)
                    return false;
            }
            firedUpTo = Math.Max(firedUpTo, until);
            return true;
        }
    }

    public static partial class Engine
    {
        static partial void AnimationStep()
        {
            AudioSource.AdvanceAll();
            AudioSource.Announce();
            foreach (Animator a in new List<Animator>(Components<Animator>()))
                if (a != null && a.enabled && a.gameObject.activeInHierarchy)
                    a.Advance(Time.deltaTime * a.speed);
            AudioSource.Announce();
        }
    }
}
