/*
 * Keeps the battle HUD in step with the battle. The HUD is opened through the UI manager on first
 * use, then told when the battle starts, which player is controlled and which other players spawn.
 */
using UnityEngine;

public class MainBattleHudController:BattleController
{
    private BattleCtrlHUD ctrlHud;

    public BattleCtrlHUD CtrlHud
    {
        get
        {
            // Opens the HUD lazily, the first time any handler needs it.
            if (ctrlHud == null)
            {
                ctrlHud = FacadeMgr.uiMgr.OpenUI(SystemType.BattleHUDSystem) as BattleCtrlHUD;
            }
            return ctrlHud;
        }
    }

    public override void Init()
    {
        base.Init();
        CtrlHud.Open();
    }

    protected override void OnStartBattle(object[] parms)
    {
        base.OnStartBattle(parms);
        CtrlHud.StartBattle();
    }

    protected override void OnCurrentPlayerChanged(CharacterBattleCtrl cbc)
    {
        if (cbc == null)
        {
            return;
        }
        CtrlHud.SetCtrlPlayer(cbc);
    }

    protected override void OnPlayerSpwaned(CharacterBattleCtrl cbc)
    {
        // The slot index is the character's position in characterDatas; IndexOf gives -1 when it
        // isn't listed.
        CtrlHud.SetOtherPlayer(cbc, MonoSingleton<SimBattle>.Instance.characterDatas.IndexOf(cbc.charData));
    }
}
