/*
 * Bag grid entry whose click behavior depends on FacadeMgr.gameData.BagShowType when a value is
 * assigned. OnValueChanged sets the icon and count, then installs at most one onClick handler. In
 * plain bag mode that handler calls the shared TriggerButtonLogical; in the other modes it hands
 * the item to the combine slot, uses one unit of a recovery item, or broadcasts ItemClick for
 * selected types. TriggerButtonLogical is static so BagItemBase can reuse it. It routes an item by
 * its PropFuc to direct use, to the Team panel with a pointer tip, or to a Lua call.
 */
using System;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = System.Random;

public class BagItemInterator:ItemInterator<EquipData>,IShowGodTip,IMarkTip,IShowEnchantTip,IShowLevelTip,IShowFaceTip,IShowQualityTip
{
    protected PropConfig pc;

    public override void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke();
    }
    
    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();
        if (pc == null || icon == null)
            return;
        icon.sprite = pc.Icon;
        num.text = value.num.ToString();
        ShowInterator();
        
       
        // The mode is read only here, so a later change of BagShowType does not alter entries
        // already shown until they receive a new value.
        if (FacadeMgr.gameData.BagShowType == InteratorShowType.All)
        {
            //解决赋值问题
            this.onClick = null;
            this.onClick = () =>
            {
                TriggerButtonLogical(value);
            };
        }
        else if (FacadeMgr.gameData.BagShowType == InteratorShowType.AllExceptNoCombined)
        {
            this.onClick = null;
            this.onClick = () =>
            {
                // The handler reads data.Value when clicked rather than the captured value. A
                // stack of one goes straight into the combine slot; a larger stack opens
                // NumberAlert to choose a count.
                if (data.Value.num == 1)
                {
                    FacadeMgr.BoardMessage(Commands.AddToCombieSlot, this, data.Value);
                }
                else
                {
                    FacadeMgr.uiMgr.OpenUI(SystemType.NumberAlert, data.Value);
                }
                FacadeMgr.uiMgr.CloseUI(SystemType.CombineBagSystem);
                FacadeMgr.BoardMessage(Commands.TipObjExit,this);
                    
            };
        }
        //使用道具
        else if (FacadeMgr.gameData.BagShowType == InteratorShowType.UseProp)
        {
            //使用模式只使用消耗品
            this.onClick = null;
            // Items failing this test keep a null onClick, so clicking them does nothing in this
            // mode.
            if (pc.isRecovery && pc.propfuc != GameTypes.PropFuc.药剂)
            {
                this.onClick = null;
                this.onClick = () =>
                {
                    if (pc.propfuc == GameTypes.PropFuc.药剂)
                    {
                        return;
                    }
                    // A fresh EquipData with the same id and propId but num 1 and slot 0 is
                    // passed, so each click requests one unit of the stack.
                    EquipData ed = new EquipData();
                    ed.id = value.id;
                    ed.propId = value.propId;
                    ed.num = 1;
                    ed.slot = 0;
                    FacadeMgr.gameData.UseProp(ed);
                };
            }


        }
        else
        {
            this.onClick = null;
            this.onClick = () =>
            {
                //技能，符文，卡片，以及1200开始的才能点此弹出信息
                if((int)pc.propfuc>=1200||pc.propfuc==GameTypes.PropFuc.技能||pc.propfuc==GameTypes.PropFuc.符文||pc.propfuc==GameTypes.PropFuc.卡片)
                    FacadeMgr.BoardMessage(Commands.ItemClick,this,data.Value, FacadeMgr.gameData.CurrentBagSelectType, FacadeMgr.gameData.currentSelectRole);

            };
        }
    }

    public static void TriggerButtonLogical(EquipData value)
    {
        var pc = value.GetProp();

        var ced = FacadeMgr.uiMgr.GetUI<MUIBase>(SystemType.ContentEvent);

        // While the ContentEvent panel is active, every item action is refused and a localized
        // message is shown instead.
        if (ced != null && ced.gameObject.activeSelf)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90570));
            return;
        }

        // This check must stay before the plain 其他 branch below; otherwise map-usable items would
        // open the Team panel instead of being used.
        if (pc.propfuc == GameTypes.PropFuc.其他 && pc.isUseInMap)
        {
            FacadeMgr.gameData.UsePropCard(value);
            return;
        }

        if (pc.propfuc == GameTypes.PropFuc.食材)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            // Each equipment branch opens the Team panel and triggers the matching pointer tip one
            // frame later, not within the same call.
            Utility.Instance.WaitForFrame(1, () =>
            {
                PointerTip.GetPointer(PointerTipType.EquipPotion).TriggerButton();
            });
            return;

        }

        if (pc.propfuc == GameTypes.PropFuc.武器)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                PointerTip.GetPointer(PointerTipType.EquipWeapon).TriggerButton();
            });
            return;
        }

        if (pc.propfuc == GameTypes.PropFuc.护甲)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                //护甲
                PointerTip.GetPointer(PointerTipType.EquipArmor).TriggerButton();
            });
            return;
        }

        if (pc.propfuc == GameTypes.PropFuc.头盔)
        {
                FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                //头盔
                                PointerTip.GetPointer(PointerTipType.EquipHelmet).TriggerButton();

            });
            return;
        }

        if (pc.propfuc == GameTypes.PropFuc.手套)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                //手套
                PointerTip.GetPointer(PointerTipType.EquipGloves).TriggerButton();
            });
            return;
        }
        if (pc.propfuc == GameTypes.PropFuc.鞋子)
        {
                FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                //鞋子
                                PointerTip.GetPointer(PointerTipType.EquipBoots).TriggerButton();

            });
            return;

        }
        if (pc.propfuc == GameTypes.PropFuc.配饰)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                //配饰
                PointerTip.GetPointer(PointerTipType.EquipNeckLance).TriggerButton();
            });
            return;
        }
        if (pc.propfuc == GameTypes.PropFuc.戒指)
        {
                FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                PointerTip.GetPointer(PointerTipType.EquipRing).TriggerButton();
            });
            return;
            
        }
        if (pc.propfuc == GameTypes.PropFuc.符文)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                 PointerTip.GetPointer(PointerTipType.EquipRune).TriggerButton();
            });
            return;
            
        }
        if (pc.propfuc == GameTypes.PropFuc.技能)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                PointerTip.GetPointer(PointerTipType.EquipSkill).TriggerButton();
            });
            return;
            
        }

        if (pc.propfuc == GameTypes.PropFuc.其他)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            Utility.Instance.WaitForFrame(1, () =>
            {
                PointerTip.GetPointer(PointerTipType.UseProp).TriggerButton();
            });
            return;
            
        }
        // Task items act only when usable and given a script name; any type not matched above
        // falls through with no action.
        if (pc.propfuc == GameTypes.PropFuc.任务 && pc.canUse && (!string.IsNullOrEmpty(pc.skillname)))
        {
            if (pc.skillname.Contains("OpenBook"))
            {
                // BookSystem.propConfig is assigned before ConditionMgr.LuaCommand runs, so it
                // already holds this item during that call.
                BookSystem.propConfig = pc;
                ConditionMgr.LuaCommand(pc.skillname,pc);
            }
            else
            {
                try
                {
                    // Any exception from looking up or calling the function is discarded, so a
                    // failing script leaves the click without effect.
                    LuaSumlator.GetFunction(pc.skillname).Invoke();
                }
                catch
                {
                }
            }
        }
    }
}
