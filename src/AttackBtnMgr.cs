/*
 * Turns keyboard input into battle actions each frame once the battle has started. Skill keys make
 * the controlled character attack, player keys switch the controlled hero through SimBattle, and a
 * separate key broadcasts the god skill. The controlled character arrives through
 * CurrentCtrlPlayerChanged, so skill keys depend on that message having been sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttackBtnMgr : MonoSingleton<AttackBtnMgr>
{
    List<AttackBtn> abs = new List<AttackBtn>();
    CharacterBattleCtrl cbc;
    private KeyCode[] keys;
    private KeyCode[] players;

    protected override void Initialize()
    {
        // The key arrays are read once, and a key's position in its array is the skill or hero
        // index passed on.
        keys = FacadeMgr.inputMgr.skills;
        players = FacadeMgr.inputMgr.players;
        FacadeMgr.AddMessage(Commands.CurrentCtrlPlayerChanged, this, OnCtrlPlayerChange);
    }

    public void RemoveAllAttackBtn()
    {
        abs.Clear();
    }

    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.CurrentCtrlPlayerChanged, this);
    }

    private void OnCtrlPlayerChange(object[] parms)
    {
        cbc = parms[0] as CharacterBattleCtrl;
    }


    public void AddBtn(AttackBtn ab)
    {
        if (!abs.Contains(ab))
        {
            abs.Add(ab);
        }
    }


    void Update()
    {
        if (!SimBattle.StartBattle)
        {
            return;
        }


        // Only the first pressed key in array order acts in a frame. For example, if keys 0 and 2
        // go down together, only DoTargetAttack(0) runs.
        if (abs.Count >= 0)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                int j = i;
                if (InputManager.GetKeyDown(keys[i]))
                {
                    cbc.DoTargetAttack(j);
                    break;
                }
            }
        }

        // Hero switching is checked separately, so a skill key and a hero key pressed in the same
        // frame both take effect.
        for (int j = 0; j < players.Length; j++)
        {
            if (InputManager.GetKeyDown(players[j]))
            {
                MonoSingleton<SimBattle>.Instance.ChangePlayer(j);
                break;
            }
        }


        if (InputManager.GetKeyDown(FacadeMgr.inputMgr.godSkill))
        {
            DoGodSkill();
        }
    }

    public void DoGodSkill()
    {
        FacadeMgr.BoardMessage(Commands.ActiveGodSkill, this);
    }
}
