/*
 * On click, broadcasts ShowSkillGroupType with this button's name converted by CTInt.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillGroupBtn : GroupButton
{
    protected override void OnClicked()
    {
        FacadeMgr.BoardMessage(Commands.ShowSkillGroupType, this, Utility.CTInt(this.name));
    }
}
