using UnityEngine;
using UnityEngine.UI;

public class EnchantMaterialsBtn : GroupButton
{
    protected override void OnClicked()
    {
        FacadeMgr.BoardMessage(Commands.SelectWantEnchantedProp, this, Utility.CTInt(this.name));
    }

}
