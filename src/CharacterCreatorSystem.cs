/*
 * Runs a character-creation screen where the chosen job and sex and the typed name decide the
 * character's base attributes, starting behaviours, face and model. Start wires tooltips, job
 * buttons, the name field, sex toggles and a grid of behaviours bought with AP. Each change calls
 * Refresh, which resets the data for the job, recomputes through CaculationPlayerInfo, redraws
 * through SetView and rebuilds the model in CreateRole. dataMgr.totalAP is a reactive pool shared
 * by the AP label, the grid's grayscale effects and the buy/refund clicks. When the start-create
 * command arrives, CompeleteGame validates and confirms, then CreateCharacterData writes the
 * character into FacadeMgr.gameData and loads the "Start" scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Coffee.UIEffects;
using DG.Tweening;
using static GameTypes;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class CharacterCreatorSystem : MUIBase
{
    public InputField nameInput;
    public ToggleGroup sex;
    public Transform viewRoot;
    public CanvasGroup cg;
    public Text ApCost;
    /// <summary>
    /// Labels filled by SetView; each shows a base value and its bonus through a localized format
    /// string.
    /// </summary>
    public Text maxAP, hp, atk, mag, hit, rdm, rst, avg,
        spd, mov, hat, cri, APR, DAMD, CURE, HEAL, CRIM,
        wind, fire, lighting, ground, water, holy, dark, hpup, atkup, magup, rstup, rdmup, avgup, hitup, speedup,
        poision, parlysis, freeze, stone, silence, frailty, death, bleed;
    public Image faceIcon;
    public Transform grid;
    public GameObject behaviour;
    List<Button> btns;
    public GameObject faceItem;
    public Transform faceView;
    CharacterCreateModule currentData;
    public int TestNUM;
    public int TestAP = 6;
    public System.Collections.Generic.List<JobType> jobs;
    /// <summary>
    /// Characters handed to SimulatorData in CreateCharacterData; each call to that method appends
    /// one more entry.
    /// </summary>
    List<CharacterData> charactes = new List<CharacterData>();
    /// <summary>
    /// Behaviours the player bought in the grid; the click handler adds or removes them and moves
    /// their AP cost in or out of dataMgr.totalAP.
    /// </summary>
    private List<BehaviourConfig> additionalBehaviours = new List<BehaviourConfig>();
    public Button currentSelectRoleBtn;

    List<Button> faces;
    CharacterCreateModuleMgr dataMgr;
    public Button createRoleBtn;
    public GameObject createRole;
    public Button randomName;
    public Button[] campButton;
    public Toggle[] sexToggles;
    public Transform behavioursLayout;
    /// <summary>
    /// Icons for the behaviours derived from the name; they are cleared and rebuilt on every
    /// CaculationPlayerInfo call.
    /// </summary>
    List<GameObject> behavourItems = new List<GameObject>();
    public GameObject behaviourItem;

    public Button StartGame;
    /// <summary>
    /// The toggle that last raised a value-changed event; further events from that same toggle are
    /// dropped.
    /// </summary>
    private Toggle lastClick;

    public CharacterCreateModule CurrentData
    {
        get
        {
            return currentData;
        }
        set
        {
            currentData = value;
        }
    }
    
    /// <summary>
    /// Turns the edited character into game data. It sets AI paths from the job, then adds bought
    /// behaviours and pending equipment. It then fills in starting stamina, quests and award
    /// effects and loads the "Start" scene.
    /// </summary>
    void CreateCharacterData()
    {
        var newData = dataMgr.Characters;
        newData.characterData.useBehaivourTree = true;
        string path = "";
        // Ranger, mage and priest each get their own AI folder, while knight and warrior share
        // "DefendAI". Any other job leaves path empty, so both paths end at the folder prefix.
        switch(newData.characterData.battleInfo.job)
        {
            case JobType.游侠:
                path = "ArcherAI";
                break;
            case JobType.法师:
                path = "MageAI";
                break;
            case JobType.牧师:
                path = "HealAI";
                break;
            case JobType.骑士:
                path = "DefendAI";
                break;
            case JobType.战士:
                path = "DefendAI";
                break;
        }
        // New reactive properties give the created character its own current AP and HP values.
        newData.characterData.CurrentAp = new ReactiveProperty<double>();
        newData.characterData.CurrentHp = new ReactiveProperty<double>();
        newData.characterData.useCreated = true;
        newData.characterData.luaAIPath = "AI/" + path;
        newData.characterData.btpath = "BehaviourTemplate/" + path;
        newData.characterData.tempId = -1;
        // Added before SimulatorData below, which receives the whole list.
        charactes.Add(newData.characterData);
        
        FacadeMgr.gameData.InitAllHallows();
        
        // Bought behaviours are appended after the name-derived ones that CaculationPlayerInfo
        // already added.
        foreach (var item in additionalBehaviours)
        {
            newData.characterData.behaviours.Add(item.id);
        }
        // Each cached entry becomes equipment through its config id. The cache is then cleared, so
        // a later call will not add the same items again.
        if (FacadeMgr.gameData.caches != null)
        {
            foreach (var item in FacadeMgr.gameData.caches)
            {
                FacadeMgr.gameData.AddEquipByConfig(item.Value.propId);
            }
            FacadeMgr.gameData.caches.Clear();
        }
        foreach (var item in FacadeMgr.gameData.NewProps)
        {
            FacadeMgr.gameData.AddEquip(item);
        }
        // SimulatorData and SetFightSlot run after the equipment above is added.
        FacadeMgr.gameData.SimulatorData(charactes);
        FacadeMgr.gameData.SetFightSlot();
        // Only the load request is made here; every step below still runs in this same call.
        FacadeMgr.sceneMgr.LoadSceneAsync("Start", LoadSceneMode.Single);
        // Starting stamina is 9 and the negative counter starts at 0, with a cap of 600.
        FacadeMgr.gameData.stima = new ReactiveProperty<int>(9);
        FacadeMgr.gameData.negtive = new ReactiveProperty<int>(0);
        FacadeMgr.gameData.maxnNegtive = 600;
        QuestConfigInfo.LoadQuests();
        // Only quests of type Elysion are registered, each with status 0.
        foreach (var item in QuestConfigInfo.quests)
        {
            if (item.Value.questType == QuestType.Elysion)
            {
                FacadeMgr.gameData.AddOrChangeQuestStatus(item.Key, 0);
            }
        }
        // Award effects run before base points are rebuilt from behaviours.
        DoAwardBehaivour();
        FacadeMgr.gameData.InitAllBasePointByBehaviours();
        FacadeMgr.gameData.godBattleData.RecoverHpFactor = 1;
        FacadeMgr.gameData.godBattleData.RecoverHpLevel = 4;
        #region 转职旧数据提升

        // Runs only when growthAdd is unset. The gap between the current attributes and the job
        // template is stored as growth, and att goes back to the template. Example: ATK 120
        // against a template ATK of 100 stores 20 as growth and resets ATK to 100.
        if (newData.characterData.battleInfo.growthAdd == null)
        {
            newData.characterData.battleInfo.growthAdd = new Attribtues();
            var dif = newData.characterData.battleInfo.att - GameDataMgr.GetJobTemplate(newData.characterData.battleInfo.job);
            newData.characterData.battleInfo.growthAdd = dif;
            newData.characterData.battleInfo.att = GameDataMgr.GetJobTemplate(newData.characterData.battleInfo.job);
        }
        #endregion
    }

    /// <summary>
    /// For every bought behaviour whose action type is Awards, the method looks up the Lua function
    /// named by specialSkill and calls it. If the lookup returns null, the null-conditional call
    /// skips it.
    /// </summary>
    public void DoAwardBehaivour()
    {
        foreach (var item in additionalBehaviours)
        {
            if (item.BehaviourActionType == BehaviourActionType.Awards)
            {
                Debug.Log($"{item.showname} {item.specialSkill}");
                var baseFunc = LuaSumlator.GetFunction(item.specialSkill);
                baseFunc?.Invoke();
            }
        }
    }
    
    /// <summary>
    /// The order matters. CaculationPlayerInfo adds into BaseAtt and sets the model path, so it
    /// runs after ResetCharacterData and before CreateRole, which spawns that path.
    /// </summary>
    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        dataMgr.ResetCharacterData(CurrentData.characterData.battleInfo.job);
        CaculationPlayerInfo();
        // addAttributes is passed as both the flat and the percent bonus. For HP, SetView
        // therefore computes (base + add.MAXHP) * add.MAXHPPer + add.MAXHP.
        SetView(CurrentData.characterData.battleInfo.BaseAtt,CurrentData.addAttributes,CurrentData.addAttributes);
        CreateRole();
    }

    /// <summary>
    /// The setup order matters. dataMgr must exist before CurrentData and the handlers that read
    /// it. Refresh draws once before the behaviour grid is built. The final randomName click sets
    /// the name field, which fires the name handler and refreshes again.
    /// </summary>
    void Start()
    {
        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90490));
        if (FacadeMgr.gameData.isOverGame)
            FacadeMgr.uiMgr.OpenUI(SystemType.GetHePropSystem);
        // The start-create command is routed to StartCreate, which leads to CompeleteGame.
        command.AddMessage(Commands.OnStartCreateButtonClick, this, new DoSomething(StartCreate));
        viewRoot = GameObject.Find("ViewPort").transform;
        // Creation begins as a warrior, with the game's behaviour points as the AP budget.
        dataMgr = new CharacterCreateModuleMgr(FacadeMgr.gameData.behaviourPoint, JobType.战士);
        faces = new List<Button>();
        
        // Every attribute that has a child Image of the same name gets a hover tooltip with that
        // attribute's description; the others are skipped.
        foreach (var attribs in AttributeFields)
        {
            var icon = Utility.FindChild<Image>(this.transform, attribs.Name);
            if (icon == null)
                continue;
            EventListener el = icon.gameObject.AddComponent<EventListener>();
            el.onEnter = (eve) =>
            {
                var content = StringMgr.GetAtt(attribs.Name).description;
                FacadeMgr.uiMgr.ShowContentTip(content, eve.position, null);
            };
            el.onExit = (eve) =>
            {
                FacadeMgr.uiMgr.CloseContentTip();
            };
        }
        CurrentData = dataMgr.Characters;
        CurrentData.characterData.cnName = CharacterData.GenerateSurname(CurrentData.characterData.sex);
        // Each job button's GameObject name is parsed as the JobType number, so a name that is not
        // an integer makes int.Parse throw.
        campButton.ToList().ForEach((x) => {
            x.OnClickAsObservable().Subscribe((b) =>
            {
                CurrentData.characterData.battleInfo.job = (JobType)(int.Parse(x.name));
                Refresh();
                Utility.CreateSelecting(x.transform, "selecting");
      
            }).AddTo(this);
        });
        // A ReactiveProperty pushes its current value on subscribe, so the AP label is filled at
        // once and then on every change.
        dataMgr.totalAP.Subscribe((x) =>
        {
          ApCost.text = String.Format(Localization.Get(90491), x);                                                
        });

        nameInput.OnValueChangedAsObservable().Subscribe((x) =>
        {
            // Empty text is ignored, so clearing the field keeps the previous name and skips the
            // refresh.
            if (!String.IsNullOrEmpty(x))
            {
                CurrentData.characterData.cnName = x;
                Refresh();
            }
        }).AddTo(this);
        sexToggles.ToList().ForEach((x) => {
            x.OnValueChangedAsObservable().Subscribe((sex) =>
            {
                if (this.lastClick == x) return;
                // Only a toggle turning on changes sex: "Female" maps to 0 and any other toggle to
                // 1.
                if (sex && currentData != null)
                {
                    CurrentData.characterData.sex = ((x.name.Equals("Female")) && sex) ? 0 : 1;
                    Refresh();
                }
                    
                lastClick = x;
            }).AddTo(this);
        });
        // Starting the game first opens difficulty selection.
        StartGame.onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.DifficultySelection);
        });
        Refresh();
        CreateAllCreateBehaviour();
        randomName.onClick.AddListener(() => {
            nameInput.text = CharacterData.GenerateSurname(CurrentData.characterData.sex);
        });
        // Invoking the click fills the name at once; the name field's handler then stores it and
        // refreshes.
        randomName.onClick.Invoke();
    }
    private void StartCreate(params object[] parms)
    {
        CompeleteGame();
    }
    /// <summary>
    /// Creation stops with a message if the character data is incomplete. With AP left over, a
    /// two-button alert asks first and creates only from its confirm callback; with AP at zero or
    /// below, creation runs at once.
    /// </summary>
    void CompeleteGame()
    {
        if (!dataMgr.Characters.DataCompleted)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90492));
            return;
        }
        if (this.dataMgr.totalAP.Value > 0)
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () => {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90493));
                this.CreateCharacterData();
            }, null, Localization.Get(90134), Localization.Get(90494), Localization.Get(401252), Localization.Get(200297));
        }
        else
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90493));
            this.CreateCharacterData();
        }
    }
    /// <summary> 
    /// 生成所有可获得的行为 
    /// </summary> 
    void CreateAllCreateBehaviour()
    {
        var behaviours = ConfigInfo.Instance.Behaviours.Where((x) => {
            return x.Value.showinCreate;
        }).OrderByDescending(x => x.Value.costAp).ToList();
        for (int i = 0; i < behaviours.Count; i++)
        {
            var temp = behaviours[i].Value;
            var item = ResourceMgr.CreateUIPrefab(behaviour, grid);
            item.GetComponent<Image>().color = ColorMgr.GetPropQuality(temp.quality);
            var bg = Utility.FindChild<Image>(item.transform, "bg");
            bg.sprite = temp.GetSpriteIcon();
            Utility.FindChild<Text>(item.transform, "costValue").text = temp.costAp.ToString();
            Utility.FindChild<Text>(item.transform, "name").text = temp.showname;
            var itemEffect = bg.gameObject.AddComponent<UIEffect>();
            // Each item turns grayscale whenever the remaining AP is below its cost. AddTo(item)
            // ends the subscription when the item is destroyed.
            this.dataMgr.totalAP.Subscribe((value) => {
                itemEffect.effectMode = (value < temp.costAp) ? EffectMode.Grayscale : EffectMode.None;
            }).AddTo(item);
            var selected = Utility.FindChild<Transform>(item.transform, "selected").gameObject;
            EventListener el = item.AddComponent<EventListener>();
            el.onEnter = (eve) =>
            {
                var content = new StringBuilder();
                content.AppendLine(temp.GetDes());
                content.AppendLine(String.Format(Localization.Get(90495), temp.costAp));
                FacadeMgr.uiMgr.ShowContentTip(content.ToString(), eve.position, null);
            };
            el.onExit = (eve) =>
            {
                FacadeMgr.uiMgr.CloseContentTip();
            };
            el.onClick = (eve) =>
            {
                // Clicking toggles ownership. Removing refunds the cost, and adding needs enough
                // AP. Example: with 6 AP, buying a 4-cost item leaves 2, and every item costing
                // more than 2 turns gray.
                if (additionalBehaviours.Contains(temp))
                {
                    additionalBehaviours.Remove(temp);
                    dataMgr.totalAP.Value += temp.costAp;
                    selected.SetActive(false);
                }
                else
                {
                    if (dataMgr.totalAP.Value < temp.costAp)
                    {
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90496));
                        return;
                    }
                    additionalBehaviours.Add(temp);
                    dataMgr.totalAP.Value -= temp.costAp;
                    selected.SetActive(true);
                }               
            };
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Derives everything from the name, job and sex. The name's characters pick attribute rolls,
    /// the failed rolls pick starting behaviours, and the name picks the face and model. The same
    /// name, job and sex always give the same result.
    /// </summary>
    void CaculationPlayerInfo()
    {
        if (CurrentData != null)
        {
            // The bonus is rebuilt from zero on every call, so only the behaviours chosen in this
            // pass contribute.
            CurrentData.addAttributes = new Attribtues();
            var characterName = CurrentData.characterData.Name;
            int totalNum = Utility.GetStringNum(characterName);
            var attributes = AttributeFields;
            int[] multipers = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            // Every name gets up to 10 rolls in total. Example: a 3-character name gets 3 rolls
            // from its characters plus 7 from its last character. A name of 10 or more characters
            // gets only one roll per character, because the second loop then does not run.
            int lastIndex = 10 - characterName.Length;//每个字符算10点基础
            var negtaive = 0;//计算负面
            for (int i = 0; i < characterName.Length; i++)
            {
                // The character code times 4 times a job and sex factor, modulo totalNum, then
                // modulo the attribute count, picks an attribute.
                var index = (characterName[i] * 4 * ((int)CurrentData.characterData.battleInfo.job + 5 + (CurrentData.characterData.sex + 7) * 3)) % totalNum;
                var index2 = index = index % attributes.Length;
                var att = attributes[index2];
                if (GameDataMgr.APCost.ContainsKey(att.Name))
                {
                    // The multiplier is one more than the attribute index's last digit. Example:
                    // an index of 23 uses multipers[3] = 4, adding 4 times that attribute's AP
                    // cost to BaseAtt. Attributes with no AP cost count as a negative roll
                    // instead.
                    var result = multipers[index % multipers.Length] * GameDataMgr.APCost[att.Name];
                    CurrentData.characterData.battleInfo.BaseAtt.AddValue(att.Name, result);
                }
                else
                {
                    negtaive++;
                }
            }
            for (int i = 0; i < lastIndex; i++)
            {
                // The extra rolls vary only by i, using the distance of the last character's code
                // from (i + 10) * 5.
                var index = Mathf.Abs(characterName[characterName.Length - 1] - (i + 10) * 5) % totalNum;
                var index2 = index = index % attributes.Length;
                var att = attributes[index2];
                if (GameDataMgr.APCost.ContainsKey(att.Name))
                {
                    var result = multipers[index % multipers.Length] * GameDataMgr.APCost[att.Name];
                    CurrentData.characterData.battleInfo.BaseAtt.AddValue(att.Name, result);
                }
                else
                {
                    negtaive++;
                }
            }
            //行为
            Utility.ClearObjectIColliction(behavourItems);
            // Each negative roll takes one initial behaviour from this copy and removes it, so one
            // name never gets the same behaviour twice.
            var temps = ConfigInfo.Instance.InitBehaviours.Values.ToList();
            var index3 = totalNum / 10;
            CurrentData.characterData.ClearAllBehaviours();
            for (int i = 0; i < negtaive; i++)
            {
                // Multiplication and % share precedence, so the whole product is reduced by
                // temps.Count. Each pick also feeds the next one through index3.
                index3 = ((int)CurrentData.characterData.battleInfo.job + 9 + (CurrentData.characterData.sex + 3) * 3)
                    * ((i + 3) * index3 * totalNum + totalNum / (i + 1)) % temps.Count;
                var item = ResourceMgr.CreateObj(behaviourItem, behavioursLayout);
                behavourItems.Add(item);
                // The int product can overflow to a negative value, and the remainder keeps that
                // sign, so Abs keeps the list index non-negative.
                index3 = Math.Abs(index3);
                var bc = temps[index3];
                temps.RemoveAt(index3);
                item.GetComponent<Image>().color = ColorMgr.GetPropQuality(bc.quality);
                item.SetActive(true);
                CurrentData.characterData.AddBehaviour(bc.id);
                // Only these rolled behaviours add their attributes to the displayed bonus.
                CurrentData.addAttributes += bc.atts;
                var bg = Utility.FindChild<Image>(item.transform, "bg");
                bg.sprite = ResourceMgr.LoadSprite(bc.iconpath);
                EventListener el = item.AddComponent<EventListener>();
                el.onEnter = (eve) =>
                {
                    FacadeMgr.uiMgr.ShowContentTip(bc.GetDes(), eve.position, null);
                };
                el.onExit = (eve) =>
                {
                    FacadeMgr.uiMgr.CloseContentTip();
                };
            }
            //额外加成
            if (ConfigInfo.Instance.NameBehaviours.ContainsKey(CurrentData.characterData.Name))
            {
                var bc = ConfigInfo.Instance.NameBehaviours[CurrentData.characterData.Name];
                CurrentData.characterData.AddBehaviour(bc.id);
                var item = ResourceMgr.CreateObj(behaviourItem, behavioursLayout);
                behavourItems.Add(item);
                item.GetComponent<Image>().color = ColorMgr.GetPropQuality(bc.quality);
                item.SetActive(true);
                var bg = Utility.FindChild<Image>(item.transform, "bg");
                bg.sprite = ResourceMgr.LoadSprite(bc.iconpath);
                EventListener el = item.AddComponent<EventListener>();
                el.onEnter = (eve) =>
                {
                    FacadeMgr.uiMgr.ShowContentTip(bc.GetDes(), eve.position, null);
                };
                el.onExit = (evec) =>
                {
                    FacadeMgr.uiMgr.CloseContentTip();
                };
            }
            //外观
            var faceNum = CurrentData.characterData.sex == 0 ? 19 : 9;
            var faceIndex = Mathf.Abs(CurrentData.characterData.Name.GetHashCode()) % faceNum;
            CurrentData.characterData.characterModelPath = currentData.characterData.sex == 0 ? "Players/Female/F" + (faceIndex + 1) : "Players/Male/M" + (faceIndex + 1);
            CurrentData.characterData.icon = "Sprites/Cards/NewFace/" + currentData.characterData.sex + "/" + faceIndex;
        }
    }
    /// <summary>
    /// The previous model is destroyed before a new one is spawned from characterModelPath under
    /// viewRoot, so only one preview exists at a time; the face icon is then updated.
    /// </summary>
    public void CreateRole()
    {
        if (CurrentData != null)
        {
            if (currentData.model != null)
            {
                Destroy(currentData.model);
            }
            CurrentData.model = ResourceMgr.CreateObj(CurrentData.characterData.characterModelPath, viewRoot);
            faceIcon.sprite = CurrentData.characterData.GetFaceView();
        }
    }

    string AddTipShow(double value, int roundNum = 0)
    {
        return Utility.GetTipShow(value, roundNum);
    }
    /// <summary>
    /// Each label shows the rounded base value and a bonus. The main stats add a percent term: with
    /// base HP 100, add 20 and MAXHPPer 0.1, the bonus is 120 * 0.1 + 20 = 32.
    /// </summary>
    public void SetView(Attribtues propties, Attribtues addApopties, Attribtues addPercent)
    {
        double result = 0;
        result = (propties.MAXHP + addApopties.MAXHP) * addPercent.MAXHPPer + addApopties.MAXHP;
        hp.text = String.Format(Localization.Get(90497), 
                                Math.Round(propties.MAXHP),
                                AddTipShow(result,0));

        result = (propties.MAXAP + addApopties.MAXAP) * addPercent.MAXAPPer + addApopties.MAXAP;
        maxAP.text =String.Format(Localization.Get(90498), 
                                   Math.Round(propties.MAXAP),
                                   AddTipShow(result,0));
        
        result = (propties.RDM + addApopties.RDM) * addPercent.RDMPer + addApopties.RDM;
        rdm.text = String.Format(Localization.Get(90499), 
                                 Math.Round(propties.RDM),
                                 AddTipShow(result,0));
        
        result = (propties.ADV + addApopties.ADV) * addPercent.ADVPer + addApopties.ADV;
        avg.text = String.Format(Localization.Get(90500), 
                                 Math.Round(propties.ADV),
                                 AddTipShow(result,0));
        
        result = (propties.RST + addApopties.RST) * addPercent.RSTPer + addApopties.RST;
        rst.text = String.Format(Localization.Get(90501), 
                                 Math.Round(propties.RST),
                                 AddTipShow(result,0));
        
        result = (propties.MOV + addApopties.MOV) * addPercent.MOVPer + addApopties.MOV;
        // Movement, speed and threat keep two decimals, while the stats above are rounded to whole
        // numbers.
        mov.text = String.Format(Localization.Get(90502), 
                                 Math.Round(propties.MOV, 2),
                                 AddTipShow(result,2));
        
        result = (propties.SPD + addApopties.SPD) * addPercent.SPDPer + addApopties.SPD;
        spd.text = String.Format(Localization.Get(90503), 
                                 Math.Round(propties.SPD, 2),
                                 AddTipShow(result,2));
        
        result = (propties.MAG + addApopties.MAG) * addPercent.MAGPer + addApopties.MAG;
        mag.text = String.Format(Localization.Get(90504), 
                                 Math.Round(propties.MAG),
                                 AddTipShow(result,0));
        
        result = (propties.HIT + addApopties.HIT) * addPercent.HITPer + addApopties.HIT;
        hit.text = String.Format(Localization.Get(90505), 
                                 Math.Round(propties.HIT),
                                 AddTipShow(result,0));
        
        result = (propties.ATK + addApopties.ATK) * addPercent.ATKPer + addApopties.ATK;
        atk.text = String.Format(Localization.Get(90506), 
                                 Math.Round(propties.ATK),
                                 AddTipShow(result,0));
        
        // Crit damage, heal, cure, crit, APR and damage reduction show only the flat bonus, with
        // no percent term.
        CRIM.text = String.Format(Localization.Get(90507), 
                                  Math.Round(propties.CRIM, 2),
                                  AddTipShow(addApopties.CRIM,2));
        
        HEAL.text = String.Format(Localization.Get(90508), 
                                  Math.Round(propties.HEAL, 2),
                                  AddTipShow(addApopties.HEAL,2));
        
        CURE.text =String.Format(Localization.Get(90509), 
                                 Math.Round(propties.CURE, 2),
                                 AddTipShow(addApopties.CURE,2));
        
        result = (propties.HAT + addApopties.HAT) * addPercent.HATPer + addApopties.HAT;
        hat.text = String.Format(Localization.Get(90510), 
                                 Math.Round(propties.HAT, 2),
                                 AddTipShow(result,2));
        cri.text =String.Format(Localization.Get(90511), 
                                Math.Round(propties.CRI, 2),
                                AddTipShow((addApopties.CRI),2));
        
        APR.text =String.Format(Localization.Get(90512), 
                                Math.Round(propties.APR, 2),
                                AddTipShow(addApopties.APR,2));
        
        // Damage reduction is shown as a percentage, scaled by 100 and kept to two decimals.
        DAMD.text =String.Format(Localization.Get(90513), 
                                 Math.Round((propties.DAMD * 100), 2),
                                 AddTipShow((addApopties.DAMD * 100),2));
        
        // Element values are fractions shown as whole percentages, so 0.15 displays as 15.
        wind.text = String.Format(Localization.Get(90514), 
                               Math.Round((propties.Wind * 100)),
                               AddTipShow((addApopties.Wind * 100)));

        fire.text = String.Format(Localization.Get(90515), 
                                 Math.Round((propties.Fire * 100)),
                                 AddTipShow((addApopties.Fire * 100)));
        
        lighting.text =String.Format(Localization.Get(90516), 
                                     Math.Round((propties.Lighting * 100)),
                                     AddTipShow((addApopties.Lighting * 100)));
        
        ground.text = String.Format(Localization.Get(90517), 
                                    Math.Round((propties.Ground * 100)),
                                    AddTipShow((addApopties.Ground * 100)));
        
        water.text = String.Format(Localization.Get(90518), 
                                   Math.Round((propties.Water * 100)),
                                   AddTipShow((addApopties.Water * 100)));
        
        holy.text = String.Format(Localization.Get(90519), 
                                  Math.Round((propties.Holy * 100)),
                                  AddTipShow((addApopties.Holy * 100)));
        
        dark.text = String.Format(Localization.Get(90520), 
                                  Math.Round((propties.Dark * 100)),
                                  AddTipShow((addApopties.Dark * 100)));

        // Growth values show base and flat bonus to two decimals.
        hpup.text = String.Format(Localization.Get(90521), 
                                 Math.Round(propties.HpAcc,2),
                                 AddTipShow(addApopties.HpAcc,2));
        
        atkup.text = String.Format(Localization.Get(90522), 
                                  Math.Round(propties.ATKAcc,2),
                                  AddTipShow(addApopties.ATKAcc,2));
        
        magup.text = String.Format(Localization.Get(90523), 
                                  Math.Round(propties.MAGAcc,2),
                                  AddTipShow(addApopties.MAGAcc,2));
        
        hitup.text = String.Format(Localization.Get(90524), 
                                  Math.Round(propties.HITAcc, 2),
                                  AddTipShow(addApopties.HITAcc,2));
        
        rdmup.text = String.Format(Localization.Get(90525), 
                                  Math.Round(propties.RDMAcc, 2),
                                  AddTipShow(addApopties.RDMAcc,2));
        
        rstup.text = String.Format(Localization.Get(90526), 
                                  Math.Round(propties.RSTAcc, 2),
                                  AddTipShow(addApopties.RSTAcc,2));
        
        avgup.text =String.Format(Localization.Get(90527), 
                                 Math.Round(propties.ADVAcc, 2),
                                 AddTipShow(addApopties.ADVAcc,2));
        
        speedup.text = String.Format(Localization.Get(90528), 
                                    Math.Round(propties.SPDAcc, 2),
                                    AddTipShow(addApopties.SPDAcc,2));

        // Status resistances are likewise scaled by 100 and rounded to whole percentages.
        parlysis.text =String.Format(Localization.Get(90529), 
                                  Math.Round((propties.PARALYSIS * 100)), 
                                  AddTipShow(addApopties.PARALYSIS * 100));
        
        freeze.text = String.Format(Localization.Get(90530), 
                                  Math.Round((propties.FREEZE * 100)), 
                                  AddTipShow(addApopties.FREEZE * 100));
        
        frailty.text =String.Format(Localization.Get(90531), 
                                  Math.Round((propties.FRAILTY * 100)), 
                                  AddTipShow((addApopties.FRAILTY * 100)));
        
        stone.text = String.Format(Localization.Get(90532), 
                                 Math.Round((propties.STONE * 100)), 
                                 AddTipShow((addApopties.STONE * 100)));
        
        bleed.text = String.Format(Localization.Get(90533), 
                                 Math.Round((propties.BLEED * 100)),
                                 AddTipShow((addApopties.BLEED * 100)));
        
        death.text =String.Format(Localization.Get(90534), 
                                 Math.Round((propties.DEATH * 100)),
                                 AddTipShow((addApopties.DEATH * 100)));
        
        silence.text = String.Format(Localization.Get(90535), 
                                 Math.Round((propties.SILENCE * 100)),
                                 AddTipShow((addApopties.SILENCE * 100)));
        
        poision.text =String.Format(Localization.Get(90536), 
                                 Math.Round((propties.POISON * 100)),
                                 AddTipShow((addApopties.POISON * 100)));
    }
    /// <summary>
    /// Disposes the current game data, loads a new copy and returns to the "Login" scene.
    /// </summary>
    public void ReSelect()
    {
        FacadeMgr.gameData?.Dispose();
        MonoSingleton<FacadeMgr>.Instance.LoadGameData();
        MonoSingleton<SceneMgr>.Instance.LoadSceneAsync("Login", LoadSceneMode.Single);
    }
}
