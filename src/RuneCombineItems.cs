/*
 * Shows a skill's combine recipe: each rune slot gets the prop at the same index of combineProps,
 * and hovering the skill icon shows its description as a tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RuneCombineItems : MonoBehaviour
{
    public RuneItem[] runes;
    public Image behaviour;
    public SkillConfig SkillConfig;
    public void SetRunesSkills(SkillConfig skillConfig)
    {
        this.SkillConfig = skillConfig;
        for (int i = 0; i < runes.Length; i++)
        {
            // combineProps needs at least runes.Length entries, since every rune slot reads one.
            var prop = ConfigInfo.GetProp(skillConfig.combineProps[i]);
            runes[i].SetData(prop);
        }

        behaviour.sprite = this.SkillConfig.GetIcon();
        EventListener behaviourPood = EventListener.Get(behaviour.gameObject);
        behaviourPood.onEnter = (PointerEventData eve) =>
        {
            FacadeMgr.uiMgr.ShowContentTip(this.SkillConfig.des, eve.position);
        };
        behaviourPood.onExit = (PointerEventData eve) =>
        {
            FacadeMgr.uiMgr.CloseContentTip();
        };
    }
}
