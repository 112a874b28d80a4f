// Stand-in for PlayMaker's component side: PlayMakerFSM (a MonoBehaviour holding and ticking one Fsm) and
// FsmTemplate (a ScriptableObject holding an Fsm). Holds only what src calls, plus the Fsm setter to build an FSM in
// code. The component starts its Fsm at Start (or at once in SetFsmTemplate/OnEnable once Start has run), runs the
// active state's actions every Update and stops it (OnExit of the active state) when disabled. A template loaded from
// Resources reads its Fsm from the data file <path>.asset (FsmJson.cs); without one it is blank (no states).
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    Fsm fsm = new Fsm();
    FsmTemplate fsmTemplate;
    bool awoken, startRan;

    // Setting stops the old Fsm; the new one is bound to this component and started if Start has already run.
    public Fsm Fsm
    {
        get => fsm;
        set
        {
            fsm.Stop();
            fsm = value ?? new Fsm();
            if (!awoken) return;
            fsm.Init(this);
            if (startRan && isActiveAndEnabled) fsm.Start();
        }
    }

    public FsmTemplate FsmTemplate => fsmTemplate;
    public FsmState[] FsmStates => fsm.States;
    public string ActiveStateName => fsm.ActiveStateName;

    // Each component runs its own copy of the template (actions cloned, named variables bound to the copy).
    public void SetFsmTemplate(FsmTemplate template)
    {
        fsmTemplate = template;
        Fsm = template != null && template.fsm != null ? new Fsm(template.fsm) : new Fsm();
    }

    public void SendEvent(string eventName) => fsm.Event(eventName);

    public void SetState(string stateName) => fsm.SetState(stateName);

    void Awake()
    {
        startRan = false;
        if (fsm.Initialized) fsm = new Fsm(fsm);   // an Instantiate copy gets its own states and actions
        awoken = true;
        fsm.Init(this);
    }

    void Start()
    {
        startRan = true;
        fsm.Start();
    }

    void OnEnable()
    {
        if (startRan) fsm.Start();
    }

    void OnDisable() => fsm.Stop();

    void Update() => fsm.Update();
}

public class FsmTemplate : ScriptableObject
{
    public Fsm fsm = new Fsm();
}
