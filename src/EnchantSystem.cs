/*
 * Drives the enchant screen, which holds a bag list of owned equipment filtered by prop type, a
 * list of enchant recipes from config, and a material panel for the chosen recipe. Messages for
 * type selection, equipment pick, recipe pick and prop changes update the picked equipment, the
 * chosen recipe and the last forge check result. Enchanting writes the recipe id onto the
 * equipment, removes the listed materials and sends a prop change that rebuilds the lists. All
 * three tile lists are pooled: they only grow, and surplus tiles are hidden with a null view.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class EnchantSystem : MUIBase
{
    /// <summary>
    /// Pooled tiles for the material panel, recipe list and bag list. Entries beyond what is
    /// currently shown are kept but hidden.
    /// </summary>
    private List<ForgeMaterialItem> MaterialItems = new List<ForgeMaterialItem>();
    private List<EnchantInterator> EnchantInterators = new List<EnchantInterator>();
    private List<EnchantPropInterator> Interators = new List<EnchantPropInterator>();
    

    public Transform bagShowlayout;
    public Transform materialsLayout;
    public Transform enchantsShowlayout;
    public Button forgeBtn;
    public GameObject materialObj;
    public GameObject enchantPropObj;
    public GameObject enchantObj;

    /// <summary>
    /// Last forge check for the chosen recipe, set by a recipe click and recomputed on prop
    /// changes. It stays null until a recipe is first picked.
    /// </summary>
    GameDataMgr.ForgeCheckResult result;

    public string[] aus;



    ReactiveProperty<EquipData> currentPickProp;
    public GameTypes.PropFuc currentShowPropType;

    public EnchantView enchantView;
    public Text enchantText;
    public Image enchantImageView;
    public Text enchantSkillDes;
    public Image enchantBgColor;

    public Button decomEquipBtn;

    public ForgeConfig currentPickEnchant;
    SkillConfig addEnchantSkill;
    public List<ForgeConfig> showForges;
    
    

    public override void OnAwake()
    {
        base.OnAwake();
        currentShowPropType = GameTypes.PropFuc.武器;
        Utility.FindChild<Button>(transform, "Close").OnClickAsObservable().Subscribe((x =>
        {
            Close();
        })).AddTo(this);
        int count = ConfigInfo.ForgeConfigs.Count;


        command.AddMessage(Commands.SelectEnchantPropType, this,SelectEnchantPropType);
        command.AddMessage(Commands.SelectWantEnchantedProp,this,SelectWantEnchantedProp);
        command.AddMessage(Commands.SelectedEnchanted, this, SelectedEnchanted);
        command.AddMessage(Commands.ChangePropInfo, this, OnPropChanged);
        command.AddMessage(Commands.OnSubSystemOpen, this, OnSubSystemOpen);
        currentPickProp = new ReactiveProperty<EquipData>();
        currentPickProp.AsObservable().Subscribe(OnPickEquip).AddTo(this);
        forgeBtn.OnClickAsObservable().Subscribe((x =>
        {
            StartEnchant();

        })).AddTo(this);

        decomEquipBtn.OnClickAsObservable().Subscribe((x => { StartDecom(); })).AddTo(this);
    }


    void StartDecom()
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.WithDrawSystem,WithDrawShowType.EquipDecomSystem);
    }
    
    void OnSubSystemOpen(params object[] parms)
    {
        // Another subsystem opening closes this one. Open broadcasts the same message with itself
        // as the argument before opening, and this check ignores that broadcast.
        if (parms[0] != this as System.Object)
        {
            Close();
        }
    }

    public override void Open(params object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.OnSubSystemOpen,this , this);
        base.Open(parms);
        this.command.SendMessage(Commands.SelectEnchantPropType, this);
        this.ShowEnchanted();
    }

    void OnPropChanged(params object[] parms)
    {
       if(gameObject.activeSelf ==false) return;
       this.command.SendMessage(Commands.SelectEnchantPropType, this);
        this.ShowEnchanted();
        // The material check is redone against the updated inventory, so the material panel and
        // the button state reflect what was just spent or gained.
        if (currentPickEnchant != null)
        {
            result = FacadeMgr.gameData.IsForgeEnough(currentPickEnchant);
            RefreshMats();
        }
    }




    void StartEnchant()
    {
        // Checks run in order: an equipment pick, then a recipe, then the stored check result. The
        // first two failures show a localized pop message, while a failed check returns silently.
        if (currentPickProp.Value == null )
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90562));
            return;
        }

        if (currentPickEnchant == null)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90563));
            return;
        }

        if (result.result == false)
        {
            return;
        }
        if (currentPickProp.Value != null && currentPickEnchant != null)
        {
            // The enchantment is applied by setting the equipment's enchant id to the recipe id.
            // Materials are then removed by config id, in the needed amounts listed in the check
            // result.
            currentPickProp.Value.enchantId = currentPickEnchant.id;
        }
        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90564));
        // Clearing the pick empties the preview before the materials are removed, so a second
        // click fails the first check.
        currentPickProp.Value = null;
        foreach (GameDataMgr.ForgeCheckResult.CheckPropResult prop in result.CheckPropResults)
        {
            FacadeMgr.gameData.RemoveEquipByConfigId(prop.propId, prop.needAmount);
        }
        // Handled by OnPropChanged, which rebuilds both lists and recomputes the material check.
        command.SendMessage(Commands.ChangePropInfo, this);

        this.ShowCombineAudio();
   }

    void SelectedEnchanted(params object[] parms)
    {
        result = parms[0] as GameDataMgr.ForgeCheckResult;
        currentPickEnchant = parms[1] as ForgeConfig;
        RefreshMats();
    }

    void RefreshMats()
    {
 
        // Negative means too few pooled tiles, positive means too many. For example, 2 tiles and 3
        // materials gives -1, so one tile is created; 4 tiles and 3 materials gives 1, so the tile
        // at index 3 is hidden.
        int needDecAmount = MaterialItems.Count - result.CheckPropResults.Count;
        if (needDecAmount < 0)
        {
            for (int i = 0; i < Mathf.Abs(needDecAmount); i++)
            {
                MaterialItems.Add(ResourceMgr.CreateUIPrefab(materialObj, materialsLayout).GetComponent<ForgeMaterialItem>());
            }
        }
        else if (needDecAmount > 0)
        {
            needDecAmount = result.CheckPropResults.Count;
            for (int i = MaterialItems.Count - 1; i >= needDecAmount; i--)
            {
                MaterialItems[i].SetView(null);
            }
        }

        for (int i = 0; i < result.CheckPropResults.Count; i++)
        {
            GameDataMgr.ForgeCheckResult.CheckPropResult checkPropResult = result.CheckPropResults[i];
            MaterialItems[i].SetView(checkPropResult);
            MaterialItems[i].ShowInterator();
        }


        addEnchantSkill = currentPickEnchant.GetSkillConfig();

        enchantText.text = string.Format(Localization.Get(90094),addEnchantSkill.ShowName , GameTypes.GetQualityLocalization(addEnchantSkill.quality));
        enchantText.color = addEnchantSkill.GetQualityColor();

        enchantSkillDes.text = addEnchantSkill.GetInstructionDescriptions(addEnchantSkill , 0 , 0);
        enchantImageView.sprite = addEnchantSkill.GetIcon();
        enchantBgColor.color = enchantText.color;
        // The enchant button is enabled only when the check passes and equipment is picked.
        forgeBtn.interactable = this.result.result && this.currentPickProp.Value != null;
    }

    void OnPickEquip(EquipData equipData)
    {
        this.enchantView.SetView(equipData);
        this.SelectEnchantPropType(this.currentShowPropType);
    }

    void ShowEnchanted()
    {
        showForges = ConfigInfo.EnchantedForgeConfigs.Values.ToList();
       // 显示所有可用的强化 需要消耗道具只需要 背包有一个就显示 没有就不显示
       showForges = showForges.Where(x =>
       {
           if (string.IsNullOrEmpty(x.requireProp) || FacadeMgr.gameData.GetPropAmount(x.requireProp) >= 1)
           {
               return true;
           }

           return false;
       }).ToList();
        // For example, 5 recipes and 3 tiles creates 2 new tiles. With 2 recipes and 4 tiles,
        // tiles from index 1 onward are cleared, and the loop below fills indices 0 and 1 again.
        int needDecAmount = showForges.Count - EnchantInterators.Count;
        if (needDecAmount > 0)
        {
            for (int i = 0; i < needDecAmount; i++)
            {
                GameObject g = ResourceMgr.CreateUIPrefab(enchantObj, enchantsShowlayout);
                EnchantInterators.Add(g.GetComponent<EnchantInterator>());
            }
        }
        else if(needDecAmount <0)
        {
            // The i >= 0 guard covers a list that shrinks to nothing: with 0 recipes and 3 tiles
            // the start index is -1.
            for (int i = (EnchantInterators.Count + needDecAmount) -1; i < EnchantInterators.Count; i++)
            {
                if (i >= 0)
                {
                    EnchantInterators[i].SetView(null);
                }   
            }
        }
        for (int i = 0; i < showForges.Count; i++)
        {
            EnchantInterators[i].SetView(showForges[i]);
        }
        this.command.SendMessage(Commands.TipObjExit,this);
    }
    
    void SelectEnchantPropType(params object[] parms)
    {
        // With no arguments the current type is kept. Otherwise the first argument is converted
        // with Utility.CTInt and cast to the prop type.
        this.currentShowPropType = (GameTypes.PropFuc)(parms.Length == 0 ? (int)currentShowPropType : Utility.CTInt(parms[0]));
        
        List<EquipData> showEquips = FacadeMgr.gameData.props.Values.Where(x =>
        {
            return x.GetProp().propfuc == currentShowPropType;
        }).ToList();
        
        // Same pooling as the recipe list: grow by instantiating the prefab, hide the surplus,
        // then fill from index 0.
        int needDecAmount = showEquips.Count - Interators.Count;
        if (needDecAmount > 0)
        {
            for (int i = 0; i < needDecAmount; i++)
            {
                GameObject g = ResourceMgr.CreateUIPrefab(enchantPropObj, bagShowlayout);
                Interators.Add(g.GetComponent<EnchantPropInterator>());
            }
        }
        else if(needDecAmount <0)
        {
            for (int i = (Interators.Count + needDecAmount) -1; i < Interators.Count; i++)
            {
                if (i >= 0)
                {
                    Interators[i].SetView(null);
                }   
            }
        }
        for (int i = 0; i < showEquips.Count; i++)
        {
            Interators[i].SetView(showEquips[i]);
        }

    }

    void SelectWantEnchantedProp(params object[] parms)
    {
        currentPickProp.Value = null;
        // ReactiveProperty skips assignments of an equal value. Resetting to null first makes it
        // emit even when the same equipment is picked again, so OnPickEquip refreshes the preview
        // and the bag list.
        currentPickProp.Value = parms[0] as EquipData;
        // Before any recipe is picked there is no check result, so the button stays disabled.
        if (result == null)
        {
            forgeBtn.interactable = false;
            return;
        }
        forgeBtn.interactable = result.result && currentPickProp.Value != null;
    }

    public void ShowCombineAudio()
    {
        foreach (string audioName in aus)
        {
            SoundManager.Create2DAudio(audioName);
        }
    }
}
