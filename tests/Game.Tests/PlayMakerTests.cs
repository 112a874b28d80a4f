/*
 * Runs a PlayMakerFSM whose machine is built in code from the game's own actions and driven by
 * EngineLoop steps. State builds each FsmState from one optional action and event-to-state pairs.
 * WatchErrors collects logged errors and exceptions. The test walks Wait to Open by an event, then
 * to Done by the delayed action's FINISHED.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// A PlayMakerFSM on a scene object (as the guide machines are), its machine built in code from the game's own
// actions and run by the player loop. (The card-event machine on FacadeMgr.eventMgr is tested in CardEventTests.)
public class PlayMakerTests
{
    [Fact]
    public void A_machine_on_an_object_starts_on_the_loop_takes_an_event_and_a_later_Finish_leads_to_the_next_states_action()
    {
        try
        {
            GameHost.BootToLogin();
            FacadeMgr.Instance.LoadGameData();
            var errors = WatchErrors();
            // The transition event is the enum member's name as a string.
            string ok = MessageEnum.确定.ToString();
            var fsm = new GameObject("Guide").AddComponent<PlayMakerFSM>();
            fsm.Fsm = new Fsm
            {
                StartState = "Wait",
                States = new[]
                {
                    State("Wait", null, (ok, "Open")),
                    State("Open", new OpenUI { uiName = SystemType.Loading, delay = 0.5f }, ("FINISHED", "Done")),
                    State("Done", new ChangeStimaCostBase { sub = 2 })
                }
            };

            // One Step starts the machine in its StartState.
            EngineLoop.Step();
            Assert.Equal("Wait", fsm.ActiveStateName);
            fsm.SendEvent(ok);
            Assert.Equal("Open", fsm.ActiveStateName);
            // OpenUI has a 0.5 delay, so Loading is not open right after the event.
            Assert.Null(FacadeMgr.uiMgr.GetUI(SystemType.Loading));

            // Once the delay passes, the action's FINISHED moves the machine to Done, whose action
            // sets CostAddStima to 2.
            Assert.True(EngineLoop.RunUntil(() => fsm.ActiveStateName == "Done", 500));
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.Loading).gameObject.activeSelf);
            Assert.Equal(2, FacadeMgr.gameData.CostAddStima);
            // Done has no transitions, so the same event leaves it in place.
            fsm.SendEvent(ok);
            Assert.Equal("Done", fsm.ActiveStateName);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    static FsmState State(string name, FsmStateAction action, params (string evt, string to)[] transitions)
    {
        // A null action gives a state with no actions, and each tuple becomes one transition.
        return new FsmState(name)
        {
            Actions = action == null ? null : new[] { action },
            Transitions = System.Array.ConvertAll(transitions, t => new FsmTransition(t.evt, t.to))
        };
    }

    static List<string> WatchErrors()
    {
        var errors = new List<string>();
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
        };
        return errors;
    }
}
