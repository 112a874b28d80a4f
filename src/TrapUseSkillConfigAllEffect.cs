/*
 * Tracks a de-duplicated list of objects inside the trap. Every skipTime seconds of OnUpdate, it
 * adds each listed skill config as a battle buff to every living CharacterBattleCtrl in that list;
 * other object types are tracked but skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapUseSkillConfigAllEffect : TrapBase
{
    private float acc;
    public float skipTime;
    public List<string> skillConfigId;
    List<TargetObjCtrl> characters = new List<TargetObjCtrl>();
    protected override void OnTrapOtherEnter(TargetObjCtrl cbc)
    {
        base.OnTrapOtherEnter(cbc);
        if (!characters.Contains(cbc))
        {
            characters.Add(cbc);
        }
    }

    protected override void OnTrapOtherExit(TargetObjCtrl cbc)
    {
        base.OnTrapOtherExit(cbc);
        if (characters.Contains(cbc))
        {
            characters.Remove(cbc);
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // The timer runs whether or not anyone is inside, so a character who enters may wait up to
        // skipTime for the first buff, or get it almost at once.
        acc += Time.deltaTime;
        if (acc >= skipTime)
        {
            foreach (var item in skillConfigId)
            {
                for (int i = 0; i < characters.Count; i++)
                {
                    if (characters[i] is CharacterBattleCtrl)
                    {
                        var target = characters[i] as CharacterBattleCtrl;
                        if (target.isDead)
                        {
                            continue;
                        }
                        target?.AddBattleBuff(item);
                    }
                }

            }
            acc = 0;
        }
    }
}
