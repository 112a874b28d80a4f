/*
 * Group button that broadcasts the prop type encoded as an integer in its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnchantMaterialsBtn : GroupButton
{
    protected override void OnClicked()
    {
        FacadeMgr.BoardMessage(Commands.SelectEnchantPropType, this, Utility.CTInt(this.name));
    }

}
