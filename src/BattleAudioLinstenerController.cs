/*
 * Replaces the main camera's audio listener with a standalone listener that follows a target. The
 * target is the camera at init and when the team screen opens, the controlled player when battle
 * starts, and each new current player after that. The listener and its follower are created
 * together on the first read of AudioListener, so _followTarget is only set once that property has
 * been read, which Init does first.
 */
using PigeonLib;
using UnityEngine;

public class BattleAudioLinstenerController : BattleController
{
    private AudioListener mau;
    private FollowTarget _followTarget;

    public AudioListener AudioListener
    {
        get
        {
            if (mau == null)
            {
                // Created once, and the camera's own listener is destroyed so that only this one
                // remains in the scene.
                mau = new GameObject().AddComponent<AudioListener>();
                if (Camera.main != null) Object.Destroy(Camera.main.GetComponent<AudioListener>());
                _followTarget = mau.gameObject.AddComponent<FollowTarget>();
            }

            return mau;
        }
    }
    public override void Init()
    {
        base.Init();
        FacadeMgr.AddMessage(Commands.OnTeamOpening, this, WhenOpenTeamSystem);
        AudioListener.gameObject.SetActive(true);
        if (Camera.main != null)
        {
            _followTarget.SetTarget(Camera.main.transform);
        }
    }

    void WhenOpenTeamSystem(object[] parms)
    {
        if (Camera.main != null)
        {
            _followTarget.SetTarget(Camera.main.transform);
        }
    }
    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.OnTeamOpening, this);
    }

    private bool start;
    protected override void OnStartBattleWithSimBattle(SimBattle simBattle)
    {
        base.OnStartBattleWithSimBattle(simBattle);
        start = true;
    }

    protected override void OnStartBattle(object[] parms)
    {
        base.OnStartBattle(parms);
        if (Camera.main != null)
        {
            _followTarget.SetTarget(MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value.transform);
        }
    }

    protected override void OnCurrentPlayerChanged(CharacterBattleCtrl cbc)
    {
        if (cbc == null) return;
        // start is set only by the simulated-battle start hook, so player changes before that hook
        // are ignored.
        if (!start) return;
        base.OnCurrentPlayerChanged(cbc);
        if (Camera.main != null)
        {
            _followTarget.SetTarget(cbc.transform);
        }
    }
}
