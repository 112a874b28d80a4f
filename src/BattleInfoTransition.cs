/*
 * Data bundle for one attack: both characters, the skill group config, skill level, level factor
 * and fly object. The constructor fills every field except skillConfig, which it leaves null.
 */
using UnityEngine;

public class BattleInfoTransition
{
    public CharacterBattleCtrl from;
    public CharacterBattleCtrl to;
    public SkillGroupConfig sgc;
    public SkillConfig skillConfig;
    public int skillLv;
    public float levelFactor;
    public GameObject fly;
    public BattleInfoTransition(CharacterBattleCtrl from, CharacterBattleCtrl to, SkillGroupConfig sgc, int skillLv, float levelFactor, GameObject fly = null)
    {
        this.from = from;
        this.to = to;
        this.sgc = sgc;
        this.skillLv = skillLv;
        this.levelFactor = levelFactor;
        this.fly = fly;
    }
}
