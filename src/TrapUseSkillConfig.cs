/*
 * Each call to OnTrapTriggerArea adds frame time to acc; once acc reaches skipTime, every listed
 * skill config is added as a battle buff to the target. activeTime limits how many rounds fire,
 * and -1 never reaches zero by decrementing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapUseSkillConfig : TrapBase
{
    private float acc;
    public float skipTime;
    public List<string> skillConfigId;
    public int activeTime = -1;
    public bool timeEndDestroy;
    public override void OnTrapTriggerArea(CharacterBattleCtrl target)
    {
        if(activeTime == 0)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        acc += Time.deltaTime;
        if (acc >= skipTime)
        {
            foreach (var item in skillConfigId)
            {
                if (target != null)
                {
                    // A dead target ends the round early, skipping both the activeTime count and
                    // the acc reset.
                    if (target.isDead)
                    {
                        return;
                    }
                    target?.AddBattleBuff(item);
                }
            }
            activeTime--;
            acc = 0;
        }
    }

    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerEnter(target);
        // Setting acc to skipTime makes the first area call after entry fire at once.
        acc = skipTime;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if(timeEndDestroy && activeTime == 0)
        {
            Destroy(gameObject);
        }
    }
}
