/*
 * Singleton that sets up the search scene and holds its shared state. Initialize picks character
 * data from playerId in EditorMode, otherwise from game data keyed by sigleFight. It registers the
 * controllers, adding DarkLightCtrl in a dark area when prop "657" is held, then calls Init on
 * each in order. PlayerSpwan is first because it sets player, which later controllers read.
 * Leaving asks for confirmation, then calls WaitFinish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NormalSearchSystem : MonoSingleton<NormalSearchSystem>
{
    public bool EditorMode = false;
    public int playerId;
    public Image icon;
    public Text name;
    public Image exp;
    public Text lv;
    public Text expText;
    public bool isDarkArea = false;
    public SearchMan player;
    public List<SearchCtrlBase> ctrls = new List<SearchCtrlBase>();
    public Button triggerButton;
    public Button leaveButton;
    public CharacterData chardata;
    public DropConfig.DropPropConfig currentDrop;
    protected override void Initialize()
    {
        
        if (EditorMode)
        {
            chardata = CharacterData.GetCharacter(playerId);
        }
        else
        {
            chardata = FacadeMgr.gameData.mapCharacterInfos[FacadeMgr.gameData.sigleFight.Value];

        }




        AddCtrl(new PlayerSpwan());
        AddCtrl(new FishMgrCtrl());
        AddCtrl(new SearchingButtonCtrl());
        AddCtrl(new AimTargetCtrl());
        AddCtrl(new SearcherAudioCtrl());
        AddCtrl(new SearchCurrencyCtrl());
        AddCtrl(new ExcavateProcessingCtrl());
        AddCtrl(new CompassCtrl());
        if (isDarkArea&&FacadeMgr.gameData.ContainProp("657", 1))
        {
            AddCtrl(new DarkLightCtrl());
        }
        foreach (var ctrl in ctrls)
        {
            ctrl.Init(this);
        }
        SetPlayerView();
        this.leaveButton.onClick.AddListener((() =>
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, (() =>
            {
                WaitFinish();
            }), (null),Localization.Get(200096), Localization.Get(90058), Localization.Get(401252), Localization.Get(200297));


        }));
        if (isDarkArea)
        {
            // The player light is added in every dark area, whether or not the prop check above
            // added DarkLightCtrl.
            ResourceMgr.CreateObj("Prefabs/PlayerLight",player.transform);
            
        }

    }

    public void SetPlayerView()
    {
        this.icon.sprite = chardata.GetFaceIcon();
        this.name.text = chardata.Name;
        var llv = chardata.battleInfo.level;
        this.lv.text = $"Lv{llv}";
        var next=FacadeMgr.expMgr.GetNextLevelConfig(llv);
        var totalExp = next.nextExp;
        // For example, with requireTotalExp 100, nextExp 50 and exp 125, the text reads 25/50 and
        // the fill is 0.5.
        var process = (float)(chardata.battleInfo.exp - next.requireTotalExp) / (totalExp);
        this.expText.text = $"{chardata.battleInfo.exp - next.requireTotalExp}/{totalExp}";
        this.exp.fillAmount = process;

    }

    public void AddCtrl(SearchCtrlBase searchCtrlBase)
    {
        this.ctrls.Add(searchCtrlBase);
    }

    /// <summary>
    /// Returns the first registered controller assignable to T, in registration order, or null if
    /// none matches.
    /// </summary>
    public T GetCtrl<T>() where T : SearchCtrlBase
    {

        foreach (var ctrl in ctrls)
        {
            if (ctrl is T)
            {
                return ctrl as T;
            }
        }

        return default;
    }

    public void WaitFinish()
    {
        foreach (var ctrl in ctrls)
        {
            
            // Every controller is finished at once, and the drop controller after them. The scene
            // load then waits two seconds.
            ctrl.Finish();
        }

        MonoSingleton<PropDropCtrl>.Instance.Finish();
        Utility.Instance.WaitForSecond(2, (() =>
        {
            FacadeMgr.sceneMgr.LoadSceneAsync("InGame");
        }));
    }
}
