/*
 * Runs the team screen, which lists the player's characters and shows details for the selected
 * one: stats, equipped weapons, skills, runes and card, behaviours, special skills and a 3D model
 * preview. Open builds the character list and clicks the remembered or first entry. The selection
 * goes into the currentSelect reactive property, and its subscriber redraws every section and the
 * model. Messages registered in OnAwake redraw parts of the panel when equipment, items or the top
 * canvas change. Several sections are filled over time by Utility coroutines, and each is stopped
 * before it is started again so that two fill passes never run together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine.EventSystems;
using System.Linq;
using DG.Tweening;
using UniRx;

public class TeamSystem : MUIBase
{
    public Transform root;
    public Button closeBtn;
    public Text nameText;
    public Image campText;
    public Text levelText;
    public Text expText;
    public Image face;
    /// <summary>
    /// Holds the selected character. Setting Value runs the subscriber in OnAwake, which redraws
    /// the panel. The subscriber ignores null values.
    /// </summary>
    public ReactiveProperty<CharacterData> currentSelect;
    public Image expslider;
    public Toggle showViewBtn;
    public GameObject showViewPanel;
    public Transform showRoot; 
    public GameObject[] playerPrefabs;
    public Transform[] onfightSlots;
    public Transform[] weaponSlots;
    /// <summary>
    /// Copy of the last non-null selection. RefreshState reads its HP and AP values instead of
    /// currentSelect.
    /// </summary>
    public CharacterData chardata;
    public GameObject behaviourItem;
    public Transform behavioursLayout;
    /// <summary>
    /// Maps each attribute field to the Text child named after the field plus "des". A field
    /// appears here only when that child exists. The key is also used to read the value through
    /// reflection and to build the hover tip.
    /// </summary>
    public Dictionary<System.Reflection.FieldInfo, Text> texts;
    public Transform[] skillSlot;
    public Transform[] runeSlot;
    public GameObject specialItem;
    public Transform specialLayout;
    /// <summary>
    /// Parallel to weaponSlots: slots[i] is the InteratorSlot on weaponSlots[i], and redDots[i] is
    /// its red dot.
    /// </summary>
    InteratorSlot[] slots;
    InteratorSlot[] skillslots;
    InteratorSlot[] runeslots;
    public Text dec;

    public Image hpvalue;
    public Image apvalue;
    public Text hptext;
    public Text aptext;
    public Button useProp;
    public Button allProps;
    /// <summary>
    /// Holds one red dot per skill slot, at the same index. runesRedDots below does the same for
    /// the rune slots.
    /// </summary>
    List<GameObject> skillsRedDots;
    List<GameObject> runesRedDots;

    [SerializeField] Transform singleFight;
    public GameObject des;
    public GameObject faceview;
    public Image faceViewImage;
    public GameObject faceObj;
    public Text facename;

    public LockAIItem[] lockSkillItems;
    public InteratorSlot cardSlot;
    public GameObject cardRedDot;

    /// <summary>
    /// Wires the buttons and caches the slot components. Creates a red dot under every weapon,
    /// skill, rune and card slot, builds the attribute text map and registers message handlers.
    /// Then it subscribes to the selection and attaches hover tips.
    /// </summary>
    public override void 
        OnAwake()
    {
        base.OnAwake();

        // Sets the bag to UseProp with the PropFuc.食材 filter and opens BagEquipChangeSystem.
        // allProps below sets All with PropFuc.未知 and opens BagInteratorSystem instead.
        useProp.onClick.AddListener(() =>
        {
            Utility.CreateSelecting(useProp.transform, "selecting");
            FacadeMgr.gameData.BagShowType = InteratorShowType.UseProp;
            FacadeMgr.gameData.CurrentBagSelectType = GameTypes.PropFuc.食材;
            FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipChangeSystem, FacadeMgr.gameData.CurrentBagSelectType);
        });

        allProps.onClick.AddListener(() =>
        {
            Utility.CreateSelecting(allProps.transform, "selecting");
            FacadeMgr.gameData.BagShowType = InteratorShowType.All;
            FacadeMgr.gameData.CurrentBagSelectType = GameTypes.PropFuc.未知;
            FacadeMgr.uiMgr.OpenUI(SystemType.BagInteratorSystem, FacadeMgr.gameData.CurrentBagSelectType);
        });

        closeBtn.onClick.AddListener(() =>
        {
            this.Close();
        });

        slots = new InteratorSlot[weaponSlots.Length];
        for (int i = 0; i < weaponSlots.Length; i++)
        {
            slots[i] = weaponSlots[i].GetComponent<InteratorSlot>();
        }

        // redDots is declared further down the class. One red dot is created per weapon slot so
        // index i lines up with slots[i].
        redDots = new List<GameObject>();
        for (int i = 0; i < weaponSlots.Length; i++)
        {
            var obj = ResourceMgr.CreateUIPrefab("RedDot", weaponSlots[i].transform);
            redDots.Add(obj);
        }

        skillslots = new InteratorSlot[skillSlot.Length];
        for (int i = 0; i < skillSlot.Length; i++)
        {
            skillslots[i] = skillSlot[i].GetComponent<InteratorSlot>();
        }

        skillsRedDots = new List<GameObject>();
        for (int i = 0; i < skillslots.Length; i++)
        {
            var obj = ResourceMgr.CreateUIPrefab("RedDot", skillslots[i].transform);
            skillsRedDots.Add(obj);
        }

        runeslots = new InteratorSlot[runeSlot.Length];
        for (int i = 0; i < runeSlot.Length; i++)
        {
            runeslots[i] = runeSlot[i].GetComponent<InteratorSlot>();
        }

        runesRedDots = new List<GameObject>();

        for (int i = 0; i < runeSlot.Length; i++)
        {
            var obj = ResourceMgr.CreateUIPrefab("RedDot", runeSlot[i].transform);
            runesRedDots.Add(obj);
        }

        cardRedDot = ResourceMgr.CreateUIPrefab("RedDot", cardSlot.transform);


        // The map must be built before the selection subscription, because RefreshPropties
        // iterates it on every selection.
        texts = new Dictionary<System.Reflection.FieldInfo, Text>();
        foreach (var item in GameTypes.AttributeFields)
        {
            var text = Utility.FindChild<Text>(transform, item.Name + "des");
            if (text != null)
            {
                texts.Add(item, text);
            }
        }
        // Created before the handlers below, since OnTeamItemSelected writes to it.
        currentSelect = new ReactiveProperty<CharacterData>();
        command.AddMessage(Commands.TeamItemSelected, this, OnTeamItemSelected);
        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
        command.AddMessage(Commands.CharacterSingleFight, this, OnCharacterSingleFight);
        command.AddMessage(Commands.OnBuyItem, this, OnRedDotsUpdate);
        // RefreshStatuSystems only redraws behaviours and attributes through Refresh.
        // CanvasTopUIChanged refreshes the weapon and skill slots.
        command.AddMessage(Commands.RefreshStatuSystems, this, Refresh);
        command.AddMessage(Commands.CharacterOnFightReplace, this, CharacterOnFightReplace);
        command.AddMessage(Commands.CanvasTopUIChanged, this, RefreshAllEquipStatus);
        // chardata is assigned before SetView because RefreshPropties calls RefreshState, which
        // reads chardata. AddTo ties the subscription's lifetime to this component.
        currentSelect.Subscribe(value =>
        {
            if (value != null)
            {
                chardata = value;

                SetView(value);


                ShowPlayerModel(chardata);

                FacadeMgr.gameData.currentSelectRole = value;


            }
        }).AddTo(this);
        // With the toggle on, the description block is hidden.
        showViewBtn.OnValueChangedAsObservable().Subscribe(Value =>
        {
            des.SetActive(!Value);
        });
        showViewPanel.SetActive(true);

        // Every attribute icon named exactly after its field gets a hover tip with the attribute's
        // description. Fields without a matching Image are skipped.
        foreach (var field in GameTypes.AttributeFields)
        {
            var image = Utility.FindChild<Image>(transform, field.Name);
            if (image == null)
            {
                continue;
            }

            EventListener eventListener = image.gameObject.AddComponent<EventListener>();
            eventListener.onEnter = (eve) =>
            {
                FacadeMgr.uiMgr.ShowContentTip(StringMgr.GetAtt(field.Name).description, eve.position);
            };
            eventListener.onExit = (eve) =>
            {
                FacadeMgr.uiMgr.CloseContentTip();
            };
        }
        // raycastTarget is enabled so the Text receives pointer events. The tip reads
        // currentSelect.Value when the pointer enters, so it follows whichever character is
        // selected at that moment.
        foreach (var text in texts)
        {
            text.Value.raycastTarget = true;
            EventListener eventListener = text.Value.gameObject.AddComponent<EventListener>();
            eventListener.onEnter = (eve) =>
            {
                FacadeMgr.uiMgr.ShowContentTip(StringMgr.GetPlayerAttributeShow(currentSelect.Value, text.Key.Name), eve.position);
            };
            eventListener.onExit = (eve) =>
            {
                FacadeMgr.uiMgr.CloseContentTip();
            };
        }

        // Simulates a click so the panel starts with the bag in UseProp mode.
        useProp.onClick.Invoke();
    }
    /// <summary>
    /// Does nothing while the panel is inactive or when the message came from this panel itself
    /// (parms[0] == this). Only weapon and skill slots are refreshed; rune and card slots are not.
    /// </summary>
    [ContextMenu("Ref")]
    public void RefreshAllEquipStatus(object[] parms)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if(parms.Length >= 1 && parms[0] == this)
        {
            return;
        }
        foreach (var item in slots)
        {
            item.RefreshItem();
        }
        foreach (var item in skillslots)
        {
            item.RefreshItem();
        }
    }

    private void CharacterOnFightReplace(object[] parms)
    {
        ShowChacaters();
    }

    /// <summary>
    /// Reruns every red-dot check after a purchase, since a new item can make another equip
    /// possible.
    /// </summary>
    private void OnRedDotsUpdate(object[] parms)
    {
        RunesRedDotsUpdate();
        SkillRedDotsUpdate();
        WeaponRedDotsUpdate();
        CardRedDotUpdate();
    }

    private void OnCharacterSingleFight(object[] parms)
    {
        // parms[0] must be a CharacterData. It is removed and then added again in gameData's
        // single-fight set.
        var cd = parms[0] as CharacterData;

        FacadeMgr.gameData.RemoveSingleFightCharacter(cd);
        FacadeMgr.gameData.AddSingleFightCharacter(cd);
    }

    /// <summary>
    /// Returns null for an index outside the rune slots. This lets OnRuneRefresh call neighbours
    /// with ?. at grid edges; for example, i = 1 gives i - 3 = -2, which returns null and is
    /// skipped.
    /// </summary>
    private RuneItemSlot GetSlot(int slot)
    {
        if(slot < 0 || slot >= runeslots.Length)
        {
            return null;
        }
        return runeslots[slot] as RuneItemSlot;
    }

    /// <summary>
    /// Treats the rune slots as rows of three: i ± 3 is the same column one row up or down, and i %
    /// 3 is the column. All markers are hidden first so that a removed rune leaves no stale bonus.
    /// Then each occupied slot applies its config's magicals[0].parms[0] to itself and its
    /// neighbours.
    /// </summary>
    private void OnRuneRefresh()
    {
        foreach (var item in runeslots)
        {
            (item as RuneItemSlot).HideAllAddBehaviour();
        }
        for (int i = 0; i < runeslots.Length; i++)
        {
            var slot1 = runeslots[i] as RuneItemSlot;

            var addedItem = slot1.GetData();

            if(addedItem == null)
            {
                continue;
            }
            var config = addedItem.GetProp();
            // Id "238" marks the slots above and below plus itself. With nine slots, a rune in
            // slot 4 marks 1, 7 and 4, and one in slot 1 marks only 4 and 1.
            if (config.Id == "238")
            {
                var value = config.magicals[0].parms[0];
                GetSlot(i - 3)?.ResetRuneAddBehaviour(value);
                GetSlot(i + 3)?.ResetRuneAddBehaviour(value);
                slot1.ResetRuneAddBehaviour(value);

            }
            else if (config.Id == "235")
            {
                var value = config.magicals[0].parms[0];
                // Only same-row neighbours are marked. A left-column slot (i % 3 == 0) gets only i
                // + 1, because i - 1 would be the last slot of the previous row. A right-column
                // slot gets only i - 1.
                if (i % 3 == 1)
                {
                    GetSlot(i - 1)?.ResetRuneAddBehaviour(value);
                    GetSlot(i + 1)?.ResetRuneAddBehaviour(value);
                }
                else if (i % 3 == 0)
                {
                    GetSlot(i + 1)?.ResetRuneAddBehaviour(value);
                }
                else if (i % 3 == 2)
                {
                    GetSlot(i - 1)?.ResetRuneAddBehaviour(value);
                }
                slot1.ResetRuneAddBehaviour(value);

            }
            else if (config.Id == "239")
            {
                // Id "239" combines both spreads. In slot 4 it marks 1, 7, 3, 5 and 4; in slot 0
                // it marks 3, 1 and 0.
                var value = config.magicals[0].parms[0];

                GetSlot(i - 3)?.ResetRuneAddBehaviour(value);
                GetSlot(i + 3)?.ResetRuneAddBehaviour(value);

                if (i % 3 == 1)
                {
                    GetSlot(i - 1)?.ResetRuneAddBehaviour(value);
                    GetSlot(i + 1)?.ResetRuneAddBehaviour(value);
                }
                else if (i % 3 == 0)
                {
                    GetSlot(i + 1)?.ResetRuneAddBehaviour(value);
                }
                else if (i % 3 == 2)
                {
                    GetSlot(i - 1)?.ResetRuneAddBehaviour(value);
                }

                slot1.ResetRuneAddBehaviour(value);
            }
        }
    }

    /// <summary>
    /// Redraws every equipment-related section except the character header, the model and the
    /// lock-skill items. It is skipped while the panel is inactive.
    /// </summary>
    private void OnChangePropInfo(object[] parms)
    {
        Debug.Log("Refresh");
        if (!gameObject.activeSelf)
        {
            return;
        }

        ShowBehaviours();
        ShowWeapons();
        RefreshPropties();
        ShowSkills();
        ShowSepcailSkill();
        ShowRunes();
        ShowCard();
    }

    /// <summary>
    /// The slot is cleared before the card is set. With no selection or no equipped card, both
    /// calls pass null and the slot stays empty. The red dot is updated last because it reads the
    /// slot's data.
    /// </summary>
    private void ShowCard()
    {
        cardSlot.SetView(null);
        cardSlot.SetView(currentSelect.Value?.GetEquipCard());
        CardRedDotUpdate();
    }

    /// <summary>
    /// Bar fills come from battleInfo's rates. The texts truncate through the int cast, so a
    /// current HP of 57.8 with MAXHP 120.4 shows "57/120".
    /// </summary>
    void RefreshState(Attribtues att)
    {
        hpvalue.fillAmount = chardata.battleInfo.Hprate;
        apvalue.fillAmount = chardata.battleInfo.Aprate;
        hptext.text = $"{(int)chardata.CurrentHp.Value}/{(int)att.MAXHP}";
        aptext.text = $"{(int)chardata.CurrentAp.Value}/{(int)att.MAXAP}";
    }

    private void OnCharacterFightReplace(object[] parms)
    {
        CharacterData chard = parms[0] as CharacterData;
        CharacterData tmpd = parms[1] as CharacterData;
        int index = (int)parms[2];

        FacadeMgr.gameData.RemoveFightCharacter(tmpd);
        FacadeMgr.gameData.AddFightCharacter(index, chard);
        Debug.LogError(chard.Name + " " + tmpd.Name + " " + index);
    }

    private void OnCharacterFight(object[] parms)
    {
        CharacterData chard = parms[0] as CharacterData;
        int index = (int)parms[1];
        FacadeMgr.gameData.RemoveFightCharacter(chard);
        FacadeMgr.gameData.AddFightCharacter(index, chard);
        Debug.LogError(chard.Name + " " + index);
    }

    /// <summary>
    /// ShowCharacterInfo uses the argument while the other steps read currentSelect.Value. Callers
    /// must therefore pass the current selection, as the subscriber does.
    /// </summary>
    public void SetView(CharacterData data)
    {
        ShowCharacterInfo(data);
        ShowBehaviours();
        ShowWeapons();
        RefreshPropties();
        ShowRunes();
        ShowSkills();
        ShowSepcailSkill();
        RefreshLockSkillItems();
        ShowCard();
    }

    private void ShowCharacterInfo(CharacterData data)
    {
        nameText.text = data.Name;
        campText.sprite = data.GetJobIcon();
        Utility.Instance.SetJobTip(campText.gameObject, data.battleInfo.job);
        levelText.text = data.battleInfo.level.ToString();
        // Progress is exp minus the next-level config's requireTotalExp, over nextExp. For
        // example, exp 1500, requireTotalExp 1000 and nextExp 2000 give a fill of 0.25 and the
        // texts 500 and 2000. The float cast keeps the division from truncating when the operands
        // are integers.
        var nextLevel = FacadeMgr.expMgr.GetNextLevelConfig(data.battleInfo.level);
        var exp = ((float)(data.battleInfo.exp - nextLevel.requireTotalExp)) / nextLevel.nextExp;

        expText.text = string.Format(Localization.Get(90598), data.battleInfo.exp - nextLevel.requireTotalExp, nextLevel.nextExp);
        expslider.fillAmount = exp;
        face.sprite = data.GetFaceView();

        // The large face view is shown only when the home icon loads. On failure the panel is
        // hidden and its old sprite is left unchanged.
        var tex = ResourceMgr.LoadSpriteFromOutPath(ResourceMgr.PathType.HOME_PLAYER_ICON_PATH, data.icon, out bool success);
        if (success)
        {
            faceViewImage.sprite = tex;
            facename.text = data.Name;
        }
        faceview.SetActive(success);
        StringBuilder builder = new StringBuilder();
        // Characters with useCreated get one fixed localized line. Others get a line built from B,
        // W and H when sex is 0 (an empty line otherwise), followed by des.
        if (data.useCreated)
        {
            builder.AppendLine(Localization.Get(90599));
        }
        else
        {
            builder.AppendLine(data.sex == 0? string.Format(Localization.Get(90600), data.B, data.W, data.H): "");
            builder.AppendLine(data.des);
        }
        dec.text = builder.ToString();

    }

    /// <summary>
    /// Every skill slot is emptied first, then each skill goes to the slot stored in its own slot
    /// field rather than by list order. Slots with no skill stay empty.
    /// </summary>
    private void ShowSkills()
    {
        var skills = currentSelect.Value.GetSkills();
        foreach (var item in skillslots)
        {
            item.SetView(null);
        }

        for (int i = 0; i < skills.Count; i++)
        {
            var equiped = skills[i];
            skillslots[equiped.slot].SetView(equiped);
        }
        SkillRedDotsUpdate();
    }

    /// <summary>
    /// The same check runs for every slot, so all skill dots turn on or off together based only on
    /// the character's job.
    /// </summary>
    private void SkillRedDotsUpdate()
    {
        for (int i = 0; i < skillslots.Length; i++)
        {
            skillsRedDots[i].SetActive(FacadeMgr.gameData.HasOtherWeaponCanEquip(GameTypes.PropFuc.技能, currentSelect.Value.battleInfo.job) != 0);
        }
    }
    /// <summary>
    /// Uses the same placement as ShowSkills. OnRuneRefresh must run after placement because it
    /// reads each slot's data.
    /// </summary>
    private void ShowRunes()
    {
        var skills = currentSelect.Value.GetEquipRunes();
        foreach (var item in runeslots)
        {
            item.SetView(null);
        }

        for (int i = 0; i < skills.Count; i++)
        {
            var equiped = skills[i];
            runeslots[equiped.slot].SetView(equiped);
        }
        OnRuneRefresh();

        RunesRedDotsUpdate();
    }

    private void RunesRedDotsUpdate()
    {
        for (int i = 0; i < runeslots.Length; i++)
        {
            runesRedDots[i].SetActive(FacadeMgr.gameData.HasOtherWeaponCanEquip(GameTypes.PropFuc.符文, currentSelect.Value.battleInfo.job) != 0);
        }
    }

    string AddTipShow(double value, int roundNum = 0)
    {
        return Utility.GetTipShow(value, roundNum);
    }

    /// <summary>
    /// Clears the previous items and removes duplicates from the character's behaviours list in
    /// place, which changes the character data itself. It then creates one tinted item with a hover
    /// tip per behaviour id, looked up in ConfigInfo.
    /// </summary>
    void ShowBehaviours()
    {
        var currentData = currentSelect.Value;
        Utility.ClearObjectIColliction(behavourItems);
        currentData.behaviours = currentData.behaviours.Distinct().ToList(); for (int i = 0; i < currentData.behaviours.Count; i++)
        {
            var obj = ResourceMgr.CreateObj(behaviourItem, behavioursLayout);
            behavourItems.Add(obj);
            BehaviourConfig bc = ConfigInfo.Instance.Behaviours[currentData.behaviours[i]];
            Utility.FindChild<Image>(obj.transform, "bg").sprite = ResourceMgr.LoadSprite(bc.iconpath);
            obj.GetComponent<Image>().color = ColorMgr.GetPropQuality(bc.quality);
            obj.SetActive(true);
            EventListener eventListener = obj.AddComponent<EventListener>();
            eventListener.onEnter = (eve) =>
            {
                FacadeMgr.uiMgr.ShowContentTip(bc.GetDes(), eve.position);
            };
            eventListener.onExit = (eve) =>
            {
                FacadeMgr.uiMgr.CloseContentTip();
            };
        }
    }


    /// <summary>
    /// Holds the items created by ShowBehaviours so the next call can clear them.
    /// </summary>
    List<GameObject> behavourItems = new List<GameObject>();

    List<GameObject> SepcailSkill = new List<GameObject>();

    /// <summary>
    /// Resets the cached items and stops any earlier fill coroutine so an old specials list is not
    /// used further. It then creates the items through CreateFrameDo. Afterwards it sets the rune
    /// shine from skillFlag.
    /// </summary>
    void ShowSepcailSkill()
    {
        var current = currentSelect.Value;
        var specials = current.GetSpecialSkills(out var skillFlag);

        Utility.ResetCache(SepcailSkill);

        if(showB != null)
        {
            StopCoroutine(showB);
        }



        showB = Utility.Instance.CreateFrameDo(specials.Count, (i) =>
        {
            var obj = ResourceMgr.CreateObj(specialItem, specialLayout);
            SepcailSkill.Add(obj);
            var bc = specials[i];
            Utility.FindChild<Image>(obj.transform, "Image").sprite = Resources.Load<Sprite>(bc.iconPath);
            obj.SetActive(true);
            EventListener eventListener = obj.AddComponent<EventListener>();
            eventListener.onEnter = (eve) =>
            {
                FacadeMgr.uiMgr.ShowContentTip(bc.des, eve.position);
            };
            eventListener.onExit = (eve) =>
            {
                FacadeMgr.uiMgr.CloseContentTip();
            };
        });

        // All rune slots stop shining first so only the current flags stay lit.
        for (int i = 0; i < runeslots.Length; i++)
        {
            (runeslots[i] as RuneItemSlot).StopShine();
        }
        for (int i = 0; i < skillFlag.Count; i++)
        {
            // Each flag is read as a type character followed by a digit. 'R' lights a row, so 'R1'
            // lights slots 3, 4 and 5. 'C' lights a column, so 'C1' lights slots 1, 4 and 7.
            var flag = skillFlag[i];

            var index = Utility.CTInt(flag[1].ToString());
            if (flag[0] == 'R')
            {
                for (int j = 0; j < 3; j++)
                {
                    var slot = index * 3 + j;

                    (runeslots[slot] as RuneItemSlot).Shine();

                }
            }
            else if (flag[0] == 'C')
            {
                for (int j = 0; j < 3; j++)
                {
                    var slot = 3 * j + index;
                    Debug.Log(slot);
                    (runeslots[slot] as RuneItemSlot).Shine();
                }
            }

        }
    }

    Coroutine showB;

    public AttributeMgr currentMgr;
    Coroutine show;
    /// <summary>
    /// Builds a fresh AttributeMgr for the selection and fills each attribute text in a coroutine.
    /// Each text starts with a colour tag chosen from the added value and then shows the value
    /// scaled by factor and rounded. RefreshState runs at once, without waiting for the coroutine.
    /// </summary>
    public void RefreshPropties()
    {
        currentMgr = new AttributeMgr(currentSelect.Value);
        var att = currentMgr.GetAttributes();
        var addBD = currentSelect.Value.AddAtt;

        if(show != null)
        {
            StopCoroutine(show);
        }
        show = Utility.Instance.CreateFrameDoNoDelete(texts, (key, text) =>
        {
            var attdDes = StringMgr.GetAtt(key.Name);
            var addValue = Math.Round(addBD.GetValue(key.Name), attdDes.round);
            var value = (double)key.GetValue(att);
            // The displayed DAMD value is capped at 0.8. A value of 0.95 is shown as 0.8, which
            // would read 80 if factor were 100 with round 0.
            if (key.Name.Equals("DAMD") && value > 0.8)
            {
                value = 0.8;
            }
            // showOther attributes use othershowtext and otherfactor instead of showtext and
            // factor.
            if (attdDes.showOther)
            {
                text.text = string.Format("{0} {1} </color>", StringMgr.GetColor(addValue), string.Format(attdDes.othershowtext, Math.Round(value * attdDes.otherfactor, attdDes.round)));
            }
            else
            {
                text.text = string.Format("{0} {1} </color>", StringMgr.GetColor(addValue), string.Format(attdDes.showtext, Math.Round(value * attdDes.factor, attdDes.round), ""));
            }
        });

        RefreshState(att);
    }

    Coroutine showWeapon;
    /// <summary>
    /// weapons holds an id per weapon slot. Slot i shows gameData's equip for weapons[i], filled by
    /// a coroutine that is stopped first if it is still running.
    /// </summary>
    public void ShowWeapons()
    {

        var weaponEquiped = currentSelect.Value.weapons;

        if(showWeapon != null)
        {
            StopCoroutine(showWeapon);
        }
        showWeapon = Utility.Instance.CreateFrameDo(weaponEquiped.Length, (i) =>
        {
            var data = FacadeMgr.gameData.GetEquip(weaponEquiped[i]);
            slots[i].SetView(data);
        });
        WeaponRedDotsUpdate();
    }

    /// <summary>
    /// The card slot's GameObject name is parsed as the integer PropFuc value, so the name must be
    /// numeric or Convert.ToInt32 throws. When a card is equipped, its equipLevel is passed to the
    /// check; an empty slot omits the level.
    /// </summary>
    void CardRedDotUpdate()
    {
        var eqData = cardSlot.GetEquipData();
        if (eqData != null)
        {
            int Level = eqData.GetProp().equipLevel;
            cardRedDot.SetActive(FacadeMgr.gameData.HasOtherWeaponCanEquip((GameTypes.PropFuc)Convert.ToInt32(cardSlot.name), currentSelect.Value.battleInfo.job, Level) != 0);
        }
        else
        {

            cardRedDot.SetActive(FacadeMgr.gameData.HasOtherWeaponCanEquip((GameTypes.PropFuc)Convert.ToInt32(cardSlot.name), currentSelect.Value.battleInfo.job) != 0);
        }
    }

    Coroutine showred;

    /// <summary>
    /// Uses the same rule as CardRedDotUpdate, applied per weapon slot. Each weaponSlots[i] name
    /// must be a numeric PropFuc value.
    /// </summary>
    void WeaponRedDotsUpdate()
    {
        if(showred != null)
        {
            StopCoroutine(showred);
        }
        showred = Utility.Instance.CreateFrameDo(weaponSlots.Length, (i) =>
        {
            var eqData = slots[i].GetEquipData();
            if (eqData != null)
            {
                int Level = eqData.GetProp().equipLevel;
                redDots[i].SetActive(FacadeMgr.gameData.HasOtherWeaponCanEquip((GameTypes.PropFuc)Convert.ToInt32(weaponSlots[i].name), currentSelect.Value.battleInfo.job, Level) != 0);
            }
            else
            {

                redDots[i].SetActive(FacadeMgr.gameData.HasOtherWeaponCanEquip((GameTypes.PropFuc)Convert.ToInt32(weaponSlots[i].name), currentSelect.Value.battleInfo.job) != 0);
            }
        });
    }


    public List<GameObject> redDots;

    GameObject lastPlayer;
    /// <summary>
    /// Destroys the previous model and creates the new one under showRoot. Setting layer only
    /// changes the root object, not its children. The Animator controller path ends with the job as
    /// an integer; job 2 loads "Animator/ShowView/2". The model root must carry an Animator.
    /// </summary>
    public void ShowPlayerModel(CharacterData cd)
    {

        if (lastPlayer != null)
        {
            Destroy(lastPlayer);
        }
        lastPlayer = ResourceMgr.CreateObj(cd.characterModelPath, showRoot);
        lastPlayer.layer = 31;

        lastPlayer.GetComponent<Animator>().runtimeAnimatorController = ResourceMgr.Load<RuntimeAnimatorController>("Animator/ShowView/" + ((int)cd.battleInfo.job), false);
        WeaponMgr.GetWeapon(cd, lastPlayer.gameObject);
    }

    private void OnTeamItemSelected(object[] parms)
    {
        // UniRx's ReactiveProperty skips values equal to the current one, so selecting the already
        // selected character does not redraw the panel.
        currentSelect.Value = parms[0] as CharacterData;
        FacadeMgr.gameData.currentSelectRole = currentSelect.Value;
    }

    /// <summary>
    /// ShowChacaters also triggers a selection click, so the panel is filled before OnTeamOpening
    /// is broadcast. The bag opens with whatever filter is stored in gameData.
    /// </summary>
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        ShowChacaters();
        FacadeMgr.BoardMessage(Commands.OnTeamOpening, this);
        FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipChangeSystem, FacadeMgr.gameData.CurrentBagSelectType);
    }

    /// <summary>
    /// Closes the bag opened in Open, then broadcasts a refresh message and a close message with
    /// this as the sender.
    /// </summary>
    public override void Close(params object[] parms)
    {
        base.Close(parms);
        FacadeMgr.uiMgr.CloseUI(SystemType.BagEquipChangeSystem);
        FacadeMgr.BoardMessage(Commands.OnTeamSettingRefresh, this);
        FacadeMgr.BoardMessage(Commands.OnTeamSystemClose, this);

    }
    /// <summary>
    /// Caches TeamItem panels keyed by Cid. Panels are reused across opens, and this code never
    /// removes them.
    /// </summary>
    Dictionary<long, TeamItem> characters = new Dictionary<long, TeamItem>();

    void ShowChacaters()
    {
        // Characters are sorted by level, highest first, then by tempId, highest first. On-fight
        // characters are then moved to the front in onfightDatas order, skipping null or
        // non-positive entries. For example, A(level 10), C(8, tempId 7) and B(8, tempId 5) with B
        // on fight become B, A, C.
        var all = FacadeMgr.gameData.mapCharacterInfos.OrderByDescending(x => x.Value.battleInfo.level).ThenByDescending(x => x.Value.tempId).ToDictionary(k => k.Key, k => k.Value);

        List<CharacterData> currentOnfights = new List<CharacterData>();

        foreach (var item in FacadeMgr.gameData.onfightDatas.Where(x => x != null && x.Value > 0).ToList())
        {
            currentOnfights.Add(all[item.Value]);
        }
        foreach (var item in all)
        {
            if (!currentOnfights.Contains(item.Value))
            {
                currentOnfights.Add(item.Value);
            }
        }

        foreach (var item in currentOnfights)
        {
            // A panel is created only for a new Cid, but SetData runs every time so existing
            // panels show fresh data.
            if (!characters.ContainsKey(item.Cid))
            {
                var panel = ResourceMgr.CreateUIPrefab("TeamSystem/TeamFaceItem", root).GetComponent<TeamItem>();
                panel.showEquiped = true;
                characters.Add(item.Cid, panel);
            }
            characters[item.Cid].SetData(item);
        }
        // Sibling order follows the built list. OnUpdate's keyboard cycling also relies on this
        // order.
        for (int i = 0; i < currentOnfights.Count; i++)
        {
            var item = currentOnfights[i];
            characters[item.Cid].transform.SetSiblingIndex(i);
        }


        if (characters.Count != 0)
        {
            // Reselects the remembered role. Its Cid must exist in characters, or the indexer
            // throws.
            if (FacadeMgr.gameData.currentSelectRole == null)
                characters.First().Value.OnPlayerClicked();
            else
                characters[FacadeMgr.gameData.currentSelectRole.Cid].OnPlayerClicked();
        }
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }

    /// <summary>
    /// Handles RefreshStatuSystems by redrawing only behaviours and attributes.
    /// </summary>
    public override void Refresh(params object[] parms)
    {
        ShowBehaviours();
        RefreshPropties();
    }

    /// <summary>
    /// Passes the selection to each lock item. A null array is allowed.
    /// </summary>
    void RefreshLockSkillItems()
    {
        if(lockSkillItems != null)
        {
            foreach (var item in lockSkillItems)
            {
                item.SetCharacterData(currentSelect.Value);
            }
        }
    }

    private int pickIndex = 0;
    /// <summary>
    /// A and D step backward or forward through the items in sibling order, wrapping at both ends.
    /// The position is recomputed from the selection each time. With four items, A from index 0
    /// gives -1, then (4 - 1) % 4 = 3. D from 3 gives 4 % 4 = 0. The item's button click is
    /// invoked, so selection goes through the item's own handler.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();
        if (InputManager.GetKeyDown(KeyCode.A))
        {
            var characterList = characters.Values.OrderBy(x => x.transform.GetSiblingIndex()).ToList();
            if (currentSelect.Value != null && characters.TryGetValue(currentSelect.Value.Cid, out var current)) pickIndex = characterList.IndexOf(current);
            pickIndex--;
            if (pickIndex < 0)
            {
                pickIndex = (characterList.Count + pickIndex) % characterList.Count;
            }
            pickIndex %= characterList.Count;

            characterList[pickIndex].btn?.onClick?.Invoke();
        }

        if (InputManager.GetKeyDown(KeyCode.D))
        {
            var characterList = characters.Values.OrderBy(x => x.transform.GetSiblingIndex()).ToList();
            if (currentSelect.Value != null && characters.TryGetValue(currentSelect.Value.Cid, out var current)) pickIndex = characterList.IndexOf(current);

            pickIndex++;
            pickIndex %= characterList.Count;

            characterList[pickIndex].btn?.onClick?.Invoke();
        }
    }
}
