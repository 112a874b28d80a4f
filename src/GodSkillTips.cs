/*
 * Handles hover for a god skill tip target whose skillId is set beforehand. It reads the skill's
 * value and level from godBattleData by reflection, using the two '|'-separated field names in the
 * config's Attribute. It then shows the description tip and places shared add and remove buttons
 * beside the target. Each button broadcasts the level change and runs the hover handler again to
 * refresh. Unlike GodSkillInterator, it keeps its own static button pair and hides any button
 * whose action is not allowed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GodSkillTips : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string skillId;

    public void OnPointerEnter(PointerEventData eventData)
    {

        var config = ConfigInfo.GetSkillConfig(skillId);
        var type = FacadeMgr.gameData.godBattleData.GetType();
        var attrs = config.Attribute.Split('|');
        // Reflection unboxing needs the first field to be a float and the second an int.
        var attr = (float)type.GetField(attrs[0]).GetValue(FacadeMgr.gameData.godBattleData);
        int level = (int)type.GetField(attrs[1]).GetValue(FacadeMgr.gameData.godBattleData);
        FacadeMgr.uiMgr.ShowContentTip(StringMgr.GetDes(config, attr, level), eventData.position);

        // At the maximum level, soundNum, the add button is hidden; at level 0 the remove button
        // is hidden.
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
            LevelUpButton.onClick.RemoveAllListeners();
            LevelUpButton.onClick.AddListener(() =>
            {
                FacadeMgr.BoardMessage(Commands.LevelUpGodSkill, this, config);
                // Re-entering with the saved event data refreshes the tip and buttons with the
                // updated level.
                OnPointerEnter(eventData);
            }
            );
            LevelUpButton.transform.localPosition = new Vector3(20, 0, 0);
            LevelUpButton.gameObject.SetActive(true);
        }
        else if (LevelUpButton != null)
        {
            LevelUpButton.gameObject.SetActive(false);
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
        else if (LevelDownButton != null)
        {
            LevelDownButton.gameObject.SetActive(false);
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
    /// Shared by every GodSkillTips; created on first need and reparented to the hovered object.
    /// </summary>
    public static Button LevelUpButton;
    public static Button LevelDownButton;
}
