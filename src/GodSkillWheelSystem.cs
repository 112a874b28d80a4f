/*
 * Drives a god skill wheel panel: it handles messages that raise or lower a skill or a god prop,
 * spends or refunds skill points, and writes each skill's level and derived total into game data
 * through SetGodValue. Each skill's Attribute string holds two keys split on '|': index 0 is the
 * total value and index 1 is the level, and every level handler reads and writes both. The levels
 * and iconButton dictionaries, keyed by skill id, are filled on the first Open and then drive
 * Refresh and the side list of learned skills. Prop items and skill description items are pooled,
 * so surplus ones are cleared or hidden rather than destroyed.
 */
using UnityEngine.UI;
using UnityEngine;
using UniRx;
using System.Collections.Generic;
using System.Linq;

public class GodSkillWheelSystem : MUIBase
{
    public Text skillpoint;
    public Text rightText;
    public Transform godEquips;
    public Button resetSkillPoints;
    public GameObject godPropItem;
    public GameObject godSkillDesItem;
    public Transform rightLayout;
    /// <summary>
    /// Found among the children on the first Open; each one supplies the skill id that keys levels
    /// and iconButton.
    /// </summary>
    GodSkillTips[] skills;
    Dictionary<string, Text> levels = new Dictionary<string, Text>();
    Dictionary<string, Button> iconButton = new Dictionary<string, Button>();
    /// <summary>
    /// Pooled prop items: index i shows the i-th sorted god prop, and items past the prop count are
    /// cleared with SetView(null).
    /// </summary>
    List<GodEquipInterator> _interators = new List<GodEquipInterator>();
    List<EquipData> showGodProp = new List<EquipData>();
    /// <summary>
    /// Pooled description items under rightLayout; one is active for each skill whose level is not
    /// zero.
    /// </summary>
    List<GodSkillInterator> _godSkillInterators = new List<GodSkillInterator>();
    public void Start()
    {
        command.AddMessage(Commands.LevelUpGodSkill, this, OnSkillLevelUp);
        command.AddMessage(Commands.GodWeaponChanged, this, OnGodWeaponChange);
        command.AddMessage(Commands.LevelDownGodSkill, this, OnSkillLevelDown);
        command.AddMessage(Commands.LevelUpGodProp, this, OnLevelUpGodProp);
        command.AddMessage(Commands.LevelDownGodProp, this, OnLevelDownGodProp);
        GameTypes.ChangeCurrencyIcon(GameTypes.CurrencyType.SkillPoint, this.transform);
        // Keeps the point label in step with the skill point value; AddTo ends the subscription
        // when this component is destroyed.
        FacadeMgr.gameData.skillPoint.Subscribe(value => { skillpoint.text = value.ToString(); }).AddTo(this);
        resetSkillPoints.onClick.AddListener(() =>
        {
            // After the battle data resets its points, every configured god skill has both its
            // level key and its total key set to 0, and then CheckUpdate and Refresh redraw the
            // labels and the side list.
            FacadeMgr.gameData.godBattleData.ResetAllPoints();
            foreach (var skill in ConfigInfo.Instance.godSkills)
            {
                var attr = skill.Value.Attribute.Split('|');
                var perAttr = attr[1];
                var fullAttr = attr[0];
                FacadeMgr.gameData.SetGodValue(perAttr, 0);
                FacadeMgr.gameData.SetGodValue(fullAttr, 0);
            }

            FacadeMgr.gameData.godBattleData.CheckUpdate();
            Refresh();
        });
    }

    /// <summary>
    /// Both prop handlers only redraw the item that sent the message, from that item's current
    /// data.
    /// </summary>
    void OnLevelDownGodProp(params object[] parms)
    {
        var selectedInterator = parms[0] as GodEquipInterator;
        selectedInterator.SetView(selectedInterator.data.Value);
    }

    void OnLevelUpGodProp(params object[] parms)
    {
        var selectedInterator = parms[0] as GodEquipInterator;
        selectedInterator.SetView(selectedInterator.data.Value);
    }

    void OnGodWeaponChange(params object[] parms)
    {
        // Only active items redraw; pool items cleared by ShowGodProps stay as they are.
        foreach (var i in _interators)
        {
            if (i.gameObject.activeSelf)
            {
                i.SetView(i.data.Value);
            }
        }
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        // Broadcast after the base close so that listeners refresh from the final skill state.
        FacadeMgr.BoardMessage(Commands.OnGodWheelRefresh, this);
    }

    void OnSkillLevelUp(params object[] parms)
    {
        var skillconfig = parms[0] as SkillConfig;
        // soundVolume acts as the point cost of one level: with 2 points and a cost of 3, the
        // raise is refused with the "Close" sound and nothing changes.
        if (skillconfig.soundVolume > FacadeMgr.gameData.skillPoint.Value)
        {
            SoundManager.Create2DAudio("Close");
            return;
        }
        var attr = skillconfig.Attribute.Split('|');
        var perAttr = attr[1];
        var fullAttr = attr[0];
        var currentLevel = (int)FacadeMgr.gameData.GetGodValue(perAttr);
        // soundNum is the level cap, and reaching it exactly stops any further raise.
        if (currentLevel == skillconfig.soundNum)
        {
            SoundManager.Create2DAudio("Close");
            return;
        }
        SoundManager.Create2DAudio("LevelUp");
        FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, -(long)skillconfig.soundVolume);
        FacadeMgr.gameData.SetGodValue(perAttr, currentLevel + 1);
        // The total is recomputed from the stored level, so each level is worth soundPitch: level
        // 3 with soundPitch 5 stores 15 under the total key.
        currentLevel = (int)FacadeMgr.gameData.GetGodValue(perAttr);
        FacadeMgr.gameData.SetGodValue(fullAttr, currentLevel * skillconfig.soundPitch);
        RefreshIconButtonState(skillconfig, currentLevel);
        RefreshPasstiveContents();
    }

    void OnSkillLevelDown(params object[] parms)
    {
        var skillconfig = parms[0] as SkillConfig;
        var attr = skillconfig.Attribute.Split('|');
        var perAttr = attr[1];
        var fullAttr = attr[0];
        var currentLevel = (int)FacadeMgr.gameData.GetGodValue(perAttr);
        // A skill at level 0 has nothing to refund.
        if (currentLevel == 0)
        {
            SoundManager.Create2DAudio("Close");
            return;
        }
        // The refund equals the cost of one level, so a raise followed by a lowering leaves the
        // point balance unchanged.
        FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, (long)skillconfig.soundVolume);
        FacadeMgr.gameData.SetGodValue(perAttr, currentLevel - 1);
        currentLevel = (int)FacadeMgr.gameData.GetGodValue(perAttr);
        FacadeMgr.gameData.SetGodValue(fullAttr, currentLevel * skillconfig.soundPitch);
        RefreshIconButtonState(skillconfig, currentLevel);
        RefreshPasstiveContents();
        SoundManager.Create2DAudio("LostCurrency");
    }

    protected override void ChangeCanvas()
    {
        // Passing false keeps the panel's local layout instead of its world position.
        transform.SetParent(FacadeMgr.uiMgr.DynamiCanvas, false);
        Utility.FindChild<Button>(transform, "Close").onClick.AddListener(() => { Close(); });
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // An empty levels dictionary means the labels and buttons have not been built yet.
        if (levels.Count == 0)
        {
            skills = GetComponentsInChildren<GodSkillTips>();
            Utility.Instance.CreateFrameDo(skills.Length, index =>
            {
                var skill = skills[index];
                var level = ResourceMgr.CreateUIPrefab("GodSkillWheel/GodNum", skill.transform, false).GetComponent<Text>();
                level.raycastTarget = false;
                levels.Add(skill.skillId, level);
                iconButton.Add(skill.skillId, skill.transform.Find("Icon").GetComponent<Button>());
                // Refresh waits for the last index so that every label and button exists before
                // RefreshIconButtonState looks them up by id.
                if (index == skills.Length - 1)
                {
                    Refresh();
                }
            });
        }
        else
        {
            Refresh();
        }
        // Runs on every open, whether or not the skill labels are still being built.
        ShowGodProps();
    }

    void ShowGodProps()
    {
        showGodProp.Clear();
        foreach (var prop in FacadeMgr.gameData.props)
        {
            var propConfig = prop.Value.GetProp();
            if (propConfig.isGodProp)
                showGodProp.Add(prop.Value);
        }

        // When no god weapon is equipped, the first god prop in dictionary order, taken before
        // sorting, becomes the equipped one.
        if (FacadeMgr.gameData.godBattleData.equipGodWeapon == null && showGodProp.Count >= 1)
        {
            FacadeMgr.gameData.godBattleData.equipGodWeapon = showGodProp.First();
        }
        showGodProp = showGodProp.OrderByDescending(x => x.GetProp().quality).ThenByDescending(x => x.Lv).ToList();
        // currentNum is the pool size minus the prop count: a negative value means items are
        // missing, a positive value means there is a surplus.
        var currentNum = _interators.Count - showGodProp.Count;
        if (currentNum < 0)
        {
            for (int i = 0; i < Mathf.Abs(currentNum); i++)
            {
                _interators.Add(ResourceMgr.CreateUIPrefab(godPropItem, godEquips, false)
                    .GetComponent<GodEquipInterator>());
            }
        }
        else if (currentNum > 0)
        {
            // Example: 5 items and 2 props give currentNum 3 and Clamp(2, 0, 4) = 2, so indices 4,
            // 3 and 2 are cleared; with 0 props the start is 0 and every item is cleared.
            currentNum = Mathf.Clamp(_interators.Count - currentNum, 0, _interators.Count - 1);
            for (int i = _interators.Count - 1; i >= currentNum; --i)
            {
                _interators[i].SetView(null);
            }
        }

        // After growing or clearing, the pool holds at least as many items as there are props.
        for (int i = 0; i < showGodProp.Count; i++)
        {
            var data = showGodProp[i];
            _interators[i].SetView(data);
            _interators[i].ShowInterator();
        }
    }

    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);

        foreach (var levelData in levels)
        {
            // Each skill's level is read from its level key and then used to redraw its label and
            // button.
            var skillConfig = ConfigInfo.GetSkillConfig(levelData.Key);
            var attr = skillConfig.Attribute.Split('|');
            var currentLevel = (int)FacadeMgr.gameData.GetGodValue(attr[1]);
            RefreshIconButtonState(skillConfig, currentLevel);
        }
        RefreshPasstiveContents();
    }

    void RefreshPasstiveContents()
    {
        // Ids of the skills whose level is not zero, in the order the levels dictionary enumerates
        // them.
        var showInterators = new List<string>();
        foreach (var levelData in levels)
        {
            var skillConfig = ConfigInfo.GetSkillConfig(levelData.Key);
            var attr = skillConfig.Attribute.Split('|');
            if ((int)FacadeMgr.gameData.GetGodValue(attr[1]) != 0)
            {
                showInterators.Add(levelData.Key);
            }
        }

        // Only the shortfall is created: 3 pooled items and 5 learned skills create 2 more; with
        // fewer learned skills than pooled items, nothing is created and the rest stay hidden.
        var createNum = Mathf.Max(0, showInterators.Count - _godSkillInterators.Count);
        foreach (var godSkillInterator in _godSkillInterators)
        {
            godSkillInterator.gameObject.SetActive(false);
        }

        for (int i = 0; i < createNum; i++)
        {
            var createObj = ResourceMgr.CreateUIPrefab(godSkillDesItem, rightLayout, false);
            _godSkillInterators.Add(createObj.GetComponent<GodSkillInterator>());
        }

        for (int i = 0; i < showInterators.Count; i++)
        {
            _godSkillInterators[i].RefreshItem(showInterators[i]);
            _godSkillInterators[i].gameObject.SetActive(true);
        }
    }

    void RefreshIconButtonState(SkillConfig skillconfig, int currentLevel)
    {
        // The label reads level/cap followed by the cost in cyan, for example 2/5 then 3, and the
        // icon button is enabled only while the level is above zero.
        levels[skillconfig.Id].text = $"{currentLevel}/{skillconfig.soundNum} <color=#33ffff>{skillconfig.soundVolume}</color>";
        iconButton[skillconfig.Id].interactable = currentLevel != 0;
    }
}
