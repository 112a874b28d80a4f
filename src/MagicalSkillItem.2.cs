/*
 * Slot for the skill chosen for upgrade. It shows the skill's icon, or defaultSprite when empty,
 * and its upgrade button broadcasts WantExtractSkills. Clicking the slot empties it and broadcasts
 * ResetMagicalSkillUpgrate.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using MyGUIHelper;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.SceneManagement;

public class MagicalSkillItem : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{
    private PropConfig propConfig;
    /// <summary>
    /// Forwards the level text of showLevelView.
    /// </summary>
    public Text Lv
    {
        get
        {
            return showLevelView.Lv;
        }
    }
    public Text exp;
    public Image expFill;
    public Sprite defaultSprite;
    public Button upgradeSkillBtn;
    protected  override void OnAwake()
    {
        base.OnAwake();
       upgradeSkillBtn.onClick.AddListener(
           delegate ()
           {
               FacadeMgr.BoardMessage(Commands.WantExtractSkills, this );
           }
       );
    }
    public override void OnValueChanged(EquipData  value)
    {
        // An empty slot shows defaultSprite with its marks hidden, without calling HideInterator.
        if(value == null)
        {
            icon.sprite = defaultSprite;
            HideMarks();
            return;
        }
        propConfig = value.GetProp();

        icon.sprite = propConfig.Icon;
        ShowInterator();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // The slot is emptied before the reset broadcast goes out.
        SetView(null);
        FacadeMgr.BoardMessage(Commands.ResetMagicalSkillUpgrate, this);
    }
}
