/*
 * Shows one god skill's icon and level. On hover it shows the skill's description tip plus add and
 * remove buttons, which broadcast LevelUpGodSkill or LevelDownGodSkill. The skill's Attribute
 * holds two field names on godBattleData separated by '|'; the first is read by reflection as a
 * float value and the second as an int level, whose maximum is the config's soundNum. One pair of
 * static buttons is shared by all instances and moved to whichever item is hovered.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GodSkillInterator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string skillId;
    public Image icon;
    public Text level;

    public void RefreshItem(string skillId)
    {
        // An empty id leaves the previous display and skillId unchanged.
        if (string.IsNullOrEmpty(skillId))
        {
            return;
        }
        this.skillId = skillId;
        var config = ConfigInfo.GetSkillConfig(skillId);
        icon.sprite = config.GetIcon();

        var type = FacadeMgr.gameData.godBattleData.GetType();
        var attrs = config.Attribute.Split('|');

        int maxLevel = config.soundNum;
        // The unboxing casts need the fields to be exactly int and float. For example, an
        // Attribute "A|B" with field B at 2 and soundNum 5 shows "2/5".
        int level = (int)type.GetField(attrs[1]).GetValue(FacadeMgr.gameData.godBattleData);
        this.level.text = string.Format("{0}/{1}", level, maxLevel);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // An item that was never given a skill id shows no tip.
        if (string.IsNullOrEmpty(skillId))
        {
            return;
        }
        var config = ConfigInfo.GetSkillConfig(skillId);
        var type = FacadeMgr.gameData.godBattleData.GetType();
        var attrs = config.Attribute.Split('|');
        var attr = (float)type.GetField(attrs[0]).GetValue(FacadeMgr.gameData.godBattleData);
        int level = (int)type.GetField(attrs[1]).GetValue(FacadeMgr.gameData.godBattleData);
        FacadeMgr.uiMgr.ShowContentTip(StringMgr.GetDes(config, attr, level), eventData.position);

        // The add button appears only below the maximum level, and the remove button only above
        // zero.
        if (level < config.soundNum)
        {
            if (LevelUpButton == null)
            {

                LevelUpButton = ResourceMgr.CreateUIPrefab("GodSkillWheel/AddSkill", transform, false).GetComponent<Button>();
            }
            else
            {
                LevelUpButton.transform.SetParent(transform, false);
            }
            // Old listeners are removed because the shared button may still carry a handler from a
            // previously hovered item.
            LevelUpButton.onClick.RemoveAllListeners();
            LevelUpButton.onClick.AddListener(() =>
            {
                FacadeMgr.BoardMessage(Commands.LevelUpGodSkill, this, config);
                // Running the hover handler again after the broadcast refreshes the tip and
                // buttons with the new level, using the original pointer position.
                OnPointerEnter(eventData);
            }
            );
            // The add button sits 20 units right of the item's centre, and the remove button sits
            // 20 units left.
            LevelUpButton.transform.localPosition = new Vector3(20, 0, 0);
            LevelUpButton.gameObject.SetActive(true);
        }
        if (level > 0)
        {
            if (LevelDownButton == null)
            {

                LevelDownButton = ResourceMgr.CreateUIPrefab("GodSkillWheel/SubSkill", transform, false).GetComponent<Button>();
            }
            else
            {
                LevelDownButton.transform.SetParent(transform, false);
            }
            LevelDownButton.onClick.RemoveAllListeners();
            LevelDownButton.onClick.AddListener(() =>
                {
                    FacadeMgr.BoardMessage(Commands.LevelDownGodSkill, this, config);
                    OnPointerEnter(eventData);
                }
            );
            LevelDownButton.transform.localPosition = new Vector3(-20, 0, 0);
            LevelDownButton.gameObject.SetActive(true);
        }
    }



    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.uiMgr.CloseContentTip();
        if (LevelUpButton != null)
            LevelUpButton.gameObject.SetActive(false);
        if (LevelDownButton != null)
            LevelDownButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// These are static, so every GodSkillInterator shares them; they are created on first need and
    /// reparented on each hover.
    /// </summary>
    public static Button LevelUpButton;
    public static Button LevelDownButton;
}
