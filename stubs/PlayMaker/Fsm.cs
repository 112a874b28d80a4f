// Stand-in for PlayMaker's state machine: Fsm, FsmState, FsmTransition, FsmEvent, DelayedEvent. Holds only what src
// calls plus the small public API to build an FSM in code (States, StartState, GlobalTransitions, Variables,
// FsmState(name) with Actions/Transitions, FsmTransition(eventName, toState), FsmEvent.GetFsmEvent).
// Entering a state runs each enabled action's OnEnter in order; Update runs OnUpdate of the unfinished actions;
// when every enabled action has called Finish() the FINISHED event is sent. An event takes the active state's
// transition for it, else a global one; leaving a state runs its actions' OnExit. A switch made by an action
// happens at once and the rest of the old state's actions are skipped. Actions get Awake once, when bound.
// Trigger/collision handling flags are kept only: the physics stand-in sends no contacts. Saved FSMs: FsmJson.cs.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [JsonConverter(typeof(FsmJson))]
    public class Fsm
    {
        const int MaxLoop = 100;
        FsmState[] states = new FsmState[0];
        FsmTransition[] globalTransitions = new FsmTransition[0];
        FsmVariables variables = new FsmVariables();
        readonly List<DelayedEvent> delayed = new List<DelayedEvent>();
        int entries, nesting;
        bool exiting;

        public Fsm() { }

        // A copy for one owner: new states, cloned actions, copied variables (named action fields rebound to them).
        public Fsm(Fsm source)
        {
            StartState = source.StartState;
            GlobalTransitions = source.GlobalTransitions;
            Variables = new FsmVariables(source.Variables);
            States = Array.ConvertAll(source.States, s => s == null ? null : new FsmState(s.Name)
            {
                Transitions = s.Transitions,
                Actions = Array.ConvertAll(s.Actions, a => a?.CloneFor(this))
            });
        }

        public FsmState[] States { get => states; set => states = value ?? new FsmState[0]; }
        public string StartState { get; set; }
        public FsmTransition[] GlobalTransitions { get => globalTransitions; set => globalTransitions = value ?? new FsmTransition[0]; }
        public FsmVariables Variables { get => variables; set => variables = value ?? new FsmVariables(); }

        public MonoBehaviour Owner { get; private set; }
        public PlayMakerFSM FsmComponent => Owner as PlayMakerFSM;
        public GameObject GameObject => Owner != null ? Owner.gameObject : null;
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName => ActiveState != null ? ActiveState.Name : "";
        internal bool Initialized { get; private set; }
        internal bool Started { get; private set; }

        public bool HandleTriggerEnter { get; set; }
        public bool HandleTriggerStay { get; set; }
        public bool HandleTriggerExit { get; set; }
        public bool HandleCollisionEnter { get; set; }
        public bool HandleCollisionStay { get; set; }
        public bool HandleCollisionExit { get; set; }

        internal void Init(MonoBehaviour owner)
        {
            Owner = owner;
            Bind();
        }

        // Binds states and actions added since the last call and runs Awake of the new actions.
        void Bind()
        {
            Initialized = true;
            var fresh = new List<FsmStateAction>();
            foreach (var s in states)
            {
                if (s == null) continue;
                s.Fsm = this;
                foreach (var a in s.Actions)
                    if (a != null && a.Fsm != this)
                    {
                        a.Fsm = this;
                        a.State = s;
                        fresh.Add(a);
                    }
            }
            foreach (var a in fresh) a.BindVariables(variables, false);
            foreach (var a in fresh) a.Awake();
        }

        public void Start()
        {
            Bind();
            if (Started) return;
            Started = true;
            FsmState first = GetState(StartState) ?? (states.Length > 0 ? states[0] : null);
            if (first != null) SwitchState(first);
        }

        internal void Stop()
        {
            entries++;
            delayed.Clear();
            if (ActiveState != null) ExitState(ActiveState);
            ActiveState = null;
            Started = false;
        }

        public void SetState(string stateName)
        {
            FsmState s = GetState(stateName);
            if (s == null) Debug.LogError("Fsm.SetState: no state named " + stateName);
            else SwitchState(s);
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null) Event(fsmEvent.Name);
        }

        internal void Event(string eventName)
        {
            if (eventName == null || ActiveState == null || exiting) return;
            FsmTransition t = FindTransition(ActiveState.Transitions, eventName) ?? FindTransition(globalTransitions, eventName);
            if (t == null) return;
            FsmState to = GetState(t.ToState);
            if (to == null) Debug.LogError("Fsm.Event " + eventName + ": no state named " + t.ToState);
            else SwitchState(to);
        }

        public DelayedEvent DelayedEvent(FsmEvent fsmEvent, float delay)
        {
            var d = new DelayedEvent(fsmEvent, delay);
            delayed.Add(d);
            return d;
        }

        // The named int variable; a missing one is created, so a counter kept in it persists.
        public FsmInt GetFsmInt(string name)
        {
            foreach (var v in variables.IntVariables)
                if (v != null && v.Name == name) return v;
            var added = new FsmInt(name);
            variables.IntVariables = Append(variables.IntVariables, added);
            return added;
        }

        /// <summary>
        /// This stub ignores ownerDefault and always returns the owner's GameObject, while
        /// PlayMaker returns the GameObject named in ownerDefault when it is not set to use the
        /// owner.
        /// </summary>
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault) => GameObject;

        internal void Update()
        {
            if (!Started || ActiveState == null) return;
            int entry = entries;
            foreach (var d in delayed.ToArray())
            {
                d.timer -= Time.deltaTime;
                if (d.timer > 0f) continue;
                delayed.Remove(d);
                d.sent = true;
                if (d.fsmEvent != null) Event(d.fsmEvent.Name);
                if (entry != entries) return;
            }
            FsmState state = ActiveState;
            foreach (var a in state.Actions)
            {
                if (a == null || !a.Enabled || a.Finished) continue;
                a.OnUpdate();
                if (entry != entries) return;
            }
            if (AllFinished(state)) Event(FsmEvent.Finished.Name);
        }

        void SwitchState(FsmState to)
        {
            if (exiting) return;
            if (nesting >= MaxLoop)
            {
                Debug.LogError("Fsm: more than " + MaxLoop + " nested state switches; stopped at " + to.Name);
                return;
            }
            nesting++;
            try
            {
                Bind();
                Started = true;
                if (ActiveState != null) ExitState(ActiveState);
                ActiveState = to;
                int entry = ++entries;
                foreach (var a in to.Actions) if (a != null) a.Finished = false;
                foreach (var a in to.Actions)
                {
                    if (a == null || !a.Enabled) continue;
                    a.OnEnter();
                    if (entry != entries) return;
                }
                if (AllFinished(to)) Event(FsmEvent.Finished.Name);
            }
            finally
            {
                nesting--;
            }
        }

        void ExitState(FsmState state)
        {
            delayed.Clear();
            exiting = true;
            try
            {
                foreach (var a in state.Actions) if (a != null && a.Enabled) a.OnExit();
            }
            finally
            {
                exiting = false;
            }
        }

        static bool AllFinished(FsmState state)
        {
            foreach (var a in state.Actions) if (a != null && a.Enabled && !a.Finished) return false;
            return true;
        }

        FsmState GetState(string name)
        {
            if (name == null) return null;
            foreach (var s in states) if (s != null && s.Name == name) return s;
            return null;
        }

        static FsmTransition FindTransition(FsmTransition[] transitions, string eventName)
        {
            foreach (var t in transitions) if (t?.FsmEvent != null && t.FsmEvent.Name == eventName) return t;
            return null;
        }

        internal static T[] Append<T>(T[] array, T item)
        {
            var list = new List<T>(array) { item };
            return list.ToArray();
        }
    }

    public class FsmState
    {
        FsmStateAction[] actions = new FsmStateAction[0];
        FsmTransition[] transitions = new FsmTransition[0];

        public FsmState(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public FsmStateAction[] Actions { get => actions; set => actions = value ?? new FsmStateAction[0]; }
        public FsmTransition[] Transitions { get => transitions; set => transitions = value ?? new FsmTransition[0]; }
        public Fsm Fsm { get; internal set; }
    }

    public class FsmTransition
    {
        public FsmTransition() { }

        public FsmTransition(string eventName, string toState)
        {
            FsmEvent = FsmEvent.GetFsmEvent(eventName);
            ToState = toState;
        }

        public FsmEvent FsmEvent { get; set; }
        public string ToState { get; set; }
    }

    [JsonConverter(typeof(FsmJson))]
    public class FsmEvent
    {
        static readonly Dictionary<string, FsmEvent> events = new Dictionary<string, FsmEvent>();

        public FsmEvent(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public static FsmEvent Finished { get; } = GetFsmEvent("FINISHED");

        public static FsmEvent GetFsmEvent(string name)
        {
            lock (events)
            {
                if (!events.TryGetValue(name, out var e)) events[name] = e = new FsmEvent(name);
                return e;
            }
        }
    }

    // An event the Fsm sends after a delay (Time.deltaTime), unless its state is left first.
    public class DelayedEvent
    {
        internal readonly FsmEvent fsmEvent;
        internal float timer;
        internal bool sent;

        internal DelayedEvent(FsmEvent fsmEvent, float delay)
        {
            this.fsmEvent = fsmEvent;
            timer = delay;
        }

        public static bool WasSent(DelayedEvent delayedEvent) => delayedEvent == null || delayedEvent.sent;
    }
}
