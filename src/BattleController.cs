/*
 * Base class for battle-scene controllers that react to broadcast battle messages, plus a toggle
 * that mirrors the auto-battle setting. Init subscribes the controller to nine commands through
 * FacadeMgr, keyed by the instance, and Dispose removes the same nine, so the two lists must stay
 * in step. Messages arrive as raw object arrays. Private inner handlers unpack them into typed
 * virtual hooks that subclasses override. The base hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BattleController
{
    public virtual void Init()
    {
        // Registration is keyed by this, which lets Dispose remove exactly these handlers. A
        // command added here needs a matching RemoveMessage in Dispose.
        FacadeMgr.AddMessage(Commands.OnSimBattleFirstInit, this, OnFirstInitIsFinished);
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartBattle);
        FacadeMgr.AddMessage(Commands.OnEndBattle, this, OnFinishBattle);
        FacadeMgr.AddMessage(Commands.CurrentCtrlPlayerChanged, this, OnCurrentPlayerChangedInner);
        FacadeMgr.AddMessage(Commands.OnPlayerSpwaned, this, OnPlayerSpwanedInner);
        FacadeMgr.AddMessage(Commands.TargetChanged, this, OnTargetChangedInner);
        FacadeMgr.AddMessage(Commands.RestartCurrentBattle, this, OnRestart);
        FacadeMgr.AddMessage(Commands.OnEnterPause, this, OnPause);
        FacadeMgr.AddMessage(Commands.OnExitPause, this, OnExit);
    }

    public virtual void OnExit(object[] parms)
    {

    }

    public virtual void OnPause(object[] parms)
    {

    }

    public virtual void OnRestart(object[] parms)
    {

    }

    public virtual void Dispose()
    {
        FacadeMgr.RemoveMessage(Commands.OnSimBattleFirstInit, this);
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
        FacadeMgr.RemoveMessage(Commands.OnEndBattle, this);
        FacadeMgr.RemoveMessage(Commands.CurrentCtrlPlayerChanged, this);
        FacadeMgr.RemoveMessage(Commands.OnPlayerSpwaned, this);
        FacadeMgr.RemoveMessage(Commands.TargetChanged, this);
        FacadeMgr.RemoveMessage(Commands.RestartCurrentBattle, this);
        FacadeMgr.RemoveMessage(Commands.OnEnterPause, this);
        FacadeMgr.RemoveMessage(Commands.OnExitPause, this);
    }

    public virtual void Refresh()
    {
       
    }

	void OnTargetChangedInner(params object[] parms)
	{
		// A payload that is not a GameObject is ignored, so OnTargetChanged does not fire for it.
		// A GameObject without a TargetObjCtrl passes null to the hook.
		if (parms[0] is GameObject)
		{
			var tc = (parms[0] as GameObject)?.GetComponent<TargetObjCtrl>();
			OnTargetChanged(tc);
		}
	}

	void OnPlayerSpwanedInner(params object[] parms)
	{
		// The as cast yields null for a payload of another type, and the hook is still called with
		// that null.
		var cbc = parms [0] as CharacterBattleCtrl;
		OnPlayerSpwaned (cbc);
	}

	void OnCurrentPlayerChangedInner(params object[] parms)
	{
		var cbc = parms [0] as CharacterBattleCtrl;
		OnCurrentPlayerChanged (cbc);
	}

	public virtual void OnFirstInitIsFinished(params object[] parms)
	{
		
	}

    protected virtual void OnTargetChanged(TargetObjCtrl value)
    {
        
    }

	protected virtual void OnPlayerSpwaned(CharacterBattleCtrl value)
	{
		
	}

	protected virtual void OnCurrentPlayerChanged(CharacterBattleCtrl cbc)
	{

	}

	protected virtual void OnStartBattle(params object[] parms)
	{
		// The singleton is read when the start message arrives, so overrides of
		// OnStartBattleWithSimBattle see the battle that is current at that moment.
		var simBattle = SimBattle.Instance;
		OnStartBattleWithSimBattle(simBattle);
	}

	protected virtual void OnStartBattleWithSimBattle(SimBattle simBattle)
	{

	}

	protected virtual void OnFinishBattle(params object[] parms)
	{

	}
}

public class AutoBattleButtonTrigger : MonoBehaviour
{
	public Toggle btn;
	public Text text;

	void Start()
	{
		// This replaces any Text assigned in the inspector with the child named Text, which
		// OnSettingChange needs.
		text = Utility.FindChild<Text>(this.transform, "Text");
		// It is called once directly so the label shows the bound key before any setting message
		// arrives.
		OnSettingChange(null);
		FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChange);
		// The toggle starts from the saved auto-battle flag.
		btn.isOn = FacadeMgr.gameData.autobattleFlag;
	}

	private void OnDestroy()
	{
		FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
	}

	void OnSettingChange(params object[] parms)
	{
		text.text = FacadeMgr.inputMgr.AutoBattle.ToString();
	}

	void Update()
	{
		// Pressing the bound key flips the toggle and writes the new state back, which keeps the
		// toggle and the saved flag equal.
		if (InputManager.GetKeyDown(FacadeMgr.inputMgr.AutoBattle))
		{
			btn.isOn = !btn.isOn;
            FacadeMgr.gameData.autobattleFlag = btn.isOn;
		}
	}
}
