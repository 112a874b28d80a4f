/*
 * Drop target for skill slots: a dropped item whose prop is not PropFuc.技能 is reset and ignored,
 * otherwise it is equipped on the selected team character and its skill name is added to that
 * character's equipped skill conditions.
 */
using UnityEngine.EventSystems;
using static GameTypes;
public class SkillSlot : SlotBase<EquipData>
{

    protected override void OnDropLogical(PointerEventData eventData, ItemBase<EquipData> com)
    {
        EquipData equipData = com.data.Value;
        var p = equipData.GetProp();
        if (p.propfuc != PropFuc.技能)
        {
            com.ResetToObject();
            return;
        }
        var cid = FacadeMgr.uiMgr.GetUI<TeamSystem>(SystemType.Team).currentSelect.Value;
        // The slot index comes from parsing this GameObject's name as an integer.
        FacadeMgr.gameData.EquipProp(equipData, int.Parse(name), cid.Cid);

        // EquipsSkills may start out null, so it is created on first use before the new entry is
        // added.
        if(cid.battleInfo.EquipsSkills == null)cid.battleInfo.EquipsSkills = new System.Collections.Generic.List<CharacterData.SpeicalSkillConditions>();
        cid.battleInfo.EquipsSkills.Add(new CharacterData.SpeicalSkillConditions(p.skillname,"",0));

        FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, "EquipSkill");
    }
}
