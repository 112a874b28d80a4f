/*
 * Chooses, for each battle scene type, which set of battle controllers runs, and builds the battle
 * field. BattleSimulationMgr maps a BattleSceneType to a subclass, and construction binds
 * SimBattle.Instance and loads the fighting characters' data. Callers then use
 * SimulationBattleControllers to hand a list of controller instances to
 * BattleControllerMgr.InitAllCtrls, and SimulationBattleField to create the battle. Subclasses
 * differ only in that list, adding or dropping entries from the base list.
 */
using System.Collections.Generic;

public abstract class BattleCtrlBase
{
    /// <summary>
    /// The singleton is captured once at construction, so a later replacement of SimBattle.Instance
    /// is not seen through this field.
    /// </summary>
    public SimBattle SimBattle;

    protected BattleCtrlBase()
    {
        SimBattle = SimBattle.Instance;

        // This runs in the constructor, so every subclass loads the on-fight character data before
        // either simulation method can be called.
        SimBattle.GetOnFightCharaDatas();
    }

    /// <summary>
    /// Builds fresh controller instances on each call and passes them to InitAllCtrls in list
    /// order. This default set is used unchanged by GuideBattle and is the basis the overrides vary
    /// from.
    /// </summary>
    public virtual void SimulationBattleControllers(BattleControllerMgr mgr)
    { 
        var allBattleCtrls = new List<BattleController>();
        allBattleCtrls.Add(new AimTargetController());
        allBattleCtrls.Add(new MainBattleHudController());
        allBattleCtrls.Add(new EnemyAimTargetController());
        allBattleCtrls.Add(new HatredSystemController());
        allBattleCtrls.Add(new BattleAudioLinstenerController());
        allBattleCtrls.Add(new RaycasterGroundController());
        allBattleCtrls.Add(new GodWeaponStatesController());
        allBattleCtrls.Add(new GodChargingController());
        allBattleCtrls.Add(new ResetController());
        allBattleCtrls.Add(new BattleFinishController());
        allBattleCtrls.Add(new KillController());
        allBattleCtrls.Add(new HpGridController());
        allBattleCtrls.Add(new PickerController());
        allBattleCtrls.Add(new BattleCurrencyContrller());
        allBattleCtrls.Add(new TimerControllerMgr());
        allBattleCtrls.Add(new OhterCtrlButtonMgr());
        allBattleCtrls.Add(new SelectionCtrlButtonMgr());
        allBattleCtrls.Add(new OnGameFailLogical());

        // The finished list is handed over once and is not kept by this object.
        mgr.InitAllCtrls(allBattleCtrls);
    }

    public virtual void SimulationBattleField()
    {
        // Outside editor mode, the average level is taken from the player's highest level. In
        // editor mode, whatever avageLevel already holds is kept.
        if (!SimBattle.EditorMode)
        {
            SimBattle.avageLevel = FacadeMgr.gameData.MaxLevel();
        }

        // In both modes, CreateRealBattle runs after the level has been decided.
        SimBattle.CreateRealBattle();
    }


    /// <summary>
    /// Factory from scene type to battle setup. MemoryDefend shares DefendBattle, and Training
    /// shares NormalBattle.
    /// </summary>
    public static BattleCtrlBase BattleSimulationMgr(BattleSceneType battleSceneType)
    {
        switch (battleSceneType)
        {
            case BattleSceneType.Battle:
                return new NormalBattle();
            case BattleSceneType.Defend:
                return new DefendBattle();
            case BattleSceneType.MemoryDefend:
                return new DefendBattle();
			case BattleSceneType.Guide:
				return new GuideBattle();
			case BattleSceneType.Trap:
				return new TrapBattle();
            case BattleSceneType.RoundBattle:
                return new RoundBattleBattle();
            case BattleSceneType.Dungous:
                return new DungousBattle();
            case BattleSceneType.Memory:
                return new MemoryBattle();
            case BattleSceneType.TrapDefend:
                return new TrapDefend();
            case BattleSceneType.Training:
                return new NormalBattle();
        }

        // Any scene type without a case gets null, so callers must check the result.
        return null;
    }
} 

/// <summary>
/// Uses the base list with GodBuffGrid appended.
/// </summary>
public class TrapDefend : BattleCtrlBase
{
    public override void SimulationBattleControllers(BattleControllerMgr mgr)
    {
        var allBattleCtrls = new List<BattleController>();
        allBattleCtrls.Add(new AimTargetController());
        allBattleCtrls.Add(new MainBattleHudController());
        allBattleCtrls.Add(new EnemyAimTargetController());
        allBattleCtrls.Add(new HatredSystemController());
        allBattleCtrls.Add(new BattleAudioLinstenerController());
        allBattleCtrls.Add(new RaycasterGroundController());
        allBattleCtrls.Add(new GodWeaponStatesController());
        allBattleCtrls.Add(new GodChargingController());
        allBattleCtrls.Add(new ResetController());
        allBattleCtrls.Add(new BattleFinishController());
        allBattleCtrls.Add(new KillController());
        allBattleCtrls.Add(new HpGridController());
        allBattleCtrls.Add(new PickerController());
        allBattleCtrls.Add(new BattleCurrencyContrller());
        allBattleCtrls.Add(new TimerControllerMgr());
        allBattleCtrls.Add(new OhterCtrlButtonMgr());
        allBattleCtrls.Add(new SelectionCtrlButtonMgr());
        allBattleCtrls.Add(new OnGameFailLogical());

        allBattleCtrls.Add(new GodBuffGrid());

        mgr.InitAllCtrls(allBattleCtrls);
    }
}

/// <summary>
/// Uses the base list without EnemyAimTargetController, GodWeaponStatesController,
/// GodChargingController and KillController, and adds nothing.
/// </summary>
public class MemoryBattle : BattleCtrlBase
{
    public override void SimulationBattleControllers(BattleControllerMgr mgr)
    {
        var allBattleCtrls = new List<BattleController>();
        allBattleCtrls.Add(new AimTargetController());
        allBattleCtrls.Add(new MainBattleHudController());
        allBattleCtrls.Add(new HatredSystemController());
        allBattleCtrls.Add(new BattleAudioLinstenerController());
        allBattleCtrls.Add(new RaycasterGroundController());
        allBattleCtrls.Add(new ResetController());
        allBattleCtrls.Add(new BattleFinishController());
        allBattleCtrls.Add(new HpGridController());
        allBattleCtrls.Add(new PickerController());
        allBattleCtrls.Add(new BattleCurrencyContrller());
        allBattleCtrls.Add(new TimerControllerMgr());
        allBattleCtrls.Add(new OhterCtrlButtonMgr());
        allBattleCtrls.Add(new SelectionCtrlButtonMgr());
        allBattleCtrls.Add(new OnGameFailLogical());

        mgr.InitAllCtrls(allBattleCtrls);
    } 
}

/// <summary>
/// Uses the base list without EnemyAimTargetController and KillController, with GodEnemyRecovery
/// inserted just before OnGameFailLogical.
/// </summary>
public class DungousBattle : BattleCtrlBase
{
    public override void SimulationBattleControllers(BattleControllerMgr mgr)
    {
        var allBattleCtrls = new List<BattleController>();
        allBattleCtrls.Add(new AimTargetController());
        allBattleCtrls.Add(new MainBattleHudController());
        allBattleCtrls.Add(new HatredSystemController());
        allBattleCtrls.Add(new BattleAudioLinstenerController());
        allBattleCtrls.Add(new RaycasterGroundController());
        allBattleCtrls.Add(new GodWeaponStatesController());
        allBattleCtrls.Add(new GodChargingController());
        allBattleCtrls.Add(new ResetController());
        allBattleCtrls.Add(new BattleFinishController());
        allBattleCtrls.Add(new HpGridController());
        allBattleCtrls.Add(new PickerController());
        allBattleCtrls.Add(new BattleCurrencyContrller());
        allBattleCtrls.Add(new TimerControllerMgr());
        allBattleCtrls.Add(new OhterCtrlButtonMgr());
        allBattleCtrls.Add(new SelectionCtrlButtonMgr());

        allBattleCtrls.Add(new GodEnemyRecovery());

        allBattleCtrls.Add(new OnGameFailLogical());

        mgr.InitAllCtrls(allBattleCtrls);
    }

}

/// <summary>
/// Uses the base list with GodBuffGrid and then GodEnemyRecovery appended.
/// </summary>
public class NormalBattle : BattleCtrlBase
{
    public override void SimulationBattleControllers(BattleControllerMgr mgr)
    {
        var allBattleCtrls = new List<BattleController>();
        allBattleCtrls.Add(new AimTargetController());
        allBattleCtrls.Add(new MainBattleHudController());
        allBattleCtrls.Add(new EnemyAimTargetController());
        allBattleCtrls.Add(new HatredSystemController());
        allBattleCtrls.Add(new BattleAudioLinstenerController());
        allBattleCtrls.Add(new RaycasterGroundController());
        allBattleCtrls.Add(new GodWeaponStatesController());
        allBattleCtrls.Add(new GodChargingController());
        allBattleCtrls.Add(new ResetController());
        allBattleCtrls.Add(new BattleFinishController());
        allBattleCtrls.Add(new KillController());
        allBattleCtrls.Add(new HpGridController());
        allBattleCtrls.Add(new PickerController());
        allBattleCtrls.Add(new BattleCurrencyContrller());
        allBattleCtrls.Add(new TimerControllerMgr());
        allBattleCtrls.Add(new OhterCtrlButtonMgr());
        allBattleCtrls.Add(new SelectionCtrlButtonMgr());
        allBattleCtrls.Add(new OnGameFailLogical());

        allBattleCtrls.Add(new GodBuffGrid());

        allBattleCtrls.Add(new GodEnemyRecovery());

        mgr.InitAllCtrls(allBattleCtrls);
    }
}

/// <summary>
/// Uses the base list plus RoundBattleViewController, placed before TimerControllerMgr, with
/// GodEnemyRecovery and GodBuffGrid at the end.
/// </summary>
public class DefendBattle : BattleCtrlBase
{
    public override void SimulationBattleControllers(BattleControllerMgr mgr)
    {
        var allBattleCtrls = new List<BattleController>();
        allBattleCtrls.Add(new AimTargetController());
        allBattleCtrls.Add(new MainBattleHudController());
        allBattleCtrls.Add(new EnemyAimTargetController());
        allBattleCtrls.Add(new HatredSystemController());
        allBattleCtrls.Add(new BattleAudioLinstenerController());
        allBattleCtrls.Add(new RaycasterGroundController());
        allBattleCtrls.Add(new GodWeaponStatesController());
        allBattleCtrls.Add(new GodChargingController());
        allBattleCtrls.Add(new ResetController());
        allBattleCtrls.Add(new BattleFinishController());
        allBattleCtrls.Add(new KillController());
        allBattleCtrls.Add(new HpGridController());
        allBattleCtrls.Add(new PickerController());
        allBattleCtrls.Add(new BattleCurrencyContrller());
        allBattleCtrls.Add(new RoundBattleViewController());
        allBattleCtrls.Add(new TimerControllerMgr());
        allBattleCtrls.Add(new OhterCtrlButtonMgr());
        allBattleCtrls.Add(new SelectionCtrlButtonMgr());
        allBattleCtrls.Add(new OnGameFailLogical());
        allBattleCtrls.Add(new GodEnemyRecovery());

        allBattleCtrls.Add(new GodBuffGrid());
        mgr.InitAllCtrls(allBattleCtrls);
    }
}

/// <summary>
/// Overrides nothing, so it runs the base controller list and the base field setup.
/// </summary>
public class GuideBattle : BattleCtrlBase
{
}

/// <summary>
/// Uses the base list without HatredSystemController, HpGridController, SelectionCtrlButtonMgr and
/// OnGameFailLogical, with GodBuffGrid appended.
/// </summary>
public class TrapBattle : BattleCtrlBase
{
	public override void SimulationBattleControllers(BattleControllerMgr mgr)
	{
        var allBattleCtrls = new List<BattleController>();
        allBattleCtrls.Add(new AimTargetController());
        allBattleCtrls.Add(new MainBattleHudController());
        allBattleCtrls.Add(new EnemyAimTargetController());
        allBattleCtrls.Add(new BattleAudioLinstenerController());
        allBattleCtrls.Add(new RaycasterGroundController());
        allBattleCtrls.Add(new GodWeaponStatesController());
		allBattleCtrls.Add (new GodChargingController ());
        allBattleCtrls.Add(new ResetController());
        allBattleCtrls.Add(new BattleFinishController());
        allBattleCtrls.Add(new KillController());
        allBattleCtrls.Add(new PickerController());
        allBattleCtrls.Add(new BattleCurrencyContrller());
        allBattleCtrls.Add(new TimerControllerMgr());
        allBattleCtrls.Add(new OhterCtrlButtonMgr());

        allBattleCtrls.Add(new GodBuffGrid());
        mgr.InitAllCtrls(allBattleCtrls);
	}
}


/// <summary>
/// Has the same controller types as DefendBattle but puts GodEnemyRecovery before
/// SelectionCtrlButtonMgr and OnGameFailLogical. List order is the order given to InitAllCtrls.
/// </summary>
public class RoundBattleBattle : BattleCtrlBase
{
	public override void SimulationBattleControllers(BattleControllerMgr mgr)
	{
        var allBattleCtrls = new List<BattleController>();
		allBattleCtrls.Add(new AimTargetController());
		allBattleCtrls.Add(new MainBattleHudController());
		allBattleCtrls.Add(new EnemyAimTargetController());
		allBattleCtrls.Add(new HatredSystemController ());
		allBattleCtrls.Add(new BattleAudioLinstenerController());
		allBattleCtrls.Add(new RaycasterGroundController());
		allBattleCtrls.Add(new GodWeaponStatesController());
		allBattleCtrls.Add(new GodChargingController());
		allBattleCtrls.Add(new ResetController());
		allBattleCtrls.Add(new BattleFinishController());
		allBattleCtrls.Add(new KillController());
		allBattleCtrls.Add(new HpGridController());
		allBattleCtrls.Add(new PickerController());
		allBattleCtrls.Add(new BattleCurrencyContrller());
		allBattleCtrls.Add(new RoundBattleViewController ());
		allBattleCtrls.Add(new TimerControllerMgr ());
		allBattleCtrls.Add(new OhterCtrlButtonMgr ());
		allBattleCtrls.Add(new GodEnemyRecovery());
		allBattleCtrls.Add(new SelectionCtrlButtonMgr());

        allBattleCtrls.Add(new OnGameFailLogical());

        allBattleCtrls.Add(new GodBuffGrid());
		mgr.InitAllCtrls(allBattleCtrls);
	}

}
