/*
 * Battle pause menu that freezes game time while it is open. It lists battle-usable props from the
 * game data as items in a layout and arranges god weapons as a ring of picker objects. Open sets
 * up the pause state and hides canvases, then fills both views. Close shrinks the ring and, half a
 * second later, undoes that state unless the menu was reopened. Broadcast messages about prop use,
 * control changes and god weapon changes refresh the views. A version counter discards staged item
 * creation once a newer refresh has replaced it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PropUseMenu : WheelPicker
{
    public GameObject propItem;

    /// <summary>
    /// Item views are reused across refreshes: view i shows showList[i], and views past the current
    /// list length stay hidden.
    /// </summary>
    List<ItemInterator<EquipData>> interators;
    List<EquipData> showList;
    /// <summary>
    /// Bumped by every prop refresh; staged creation callbacks compare against it so they drop work
    /// from an outdated refresh.
    /// </summary>
    int propsVersion;
    public Transform baglayout;
    public CharacterBattleCtrl currentPlayer;
    public override void OnAwake()
    {
        base.OnAwake();
        interators = new List<ItemInterator<EquipData>>();
        showList = new List<EquipData>();
        godinterators = new List<ItemInterator<EquipData>>();
        // Prop use and control changes rebuild the item list, while god weapon changes only redraw
        // the ring items.
        command.AddMessage(Commands.OnUseProp, this, OnChangePropInfo);
        command.AddMessage(Commands.CurrentCtrlPlayerChanged, this, OnCtrlPlayerChanged);
        command.AddMessage(Commands.GodWeaponChanged, this, OnGodWeaponChanged);
        Button _close = Utility.FindChild<Button>(transform, "Close");
        _close.onClick.AddListener(() =>
        {
            Close();
        });
    }

    private void OnGodWeaponChanged(object[] parms)
    {
        RefreshGod();
    }

    private void OnCtrlPlayerChanged(object[] parms)
    {
        // A null or non-controller argument leaves currentPlayer null. That skips the pause effect
        // but the items are still rebuilt.
        currentPlayer = parms[0] as CharacterBattleCtrl;
        if (this.gameObject.activeSelf && currentPlayer != null)
        {
            CreatePauseEffect(currentPlayer.transform);
        }
        RefeshProps();
    }

    private static void CreatePauseEffect(Transform target)
    {
        // The scanner starts at distance zero on the target; after two seconds the shared timer
        // turns it off and destroys the spawned effect.
        var eff = ResourceMgr.CreateEffect("PauseEffect", target, false);
        MonoSingleton<ScannerEffectDemo>.Instance.ScannerOrigin = target;
        MonoSingleton<ScannerEffectDemo>.Instance.enabled = true;
        MonoSingleton<ScannerEffectDemo>.Instance.ScanDistance = 0;
        MonoSingleton<Timer>.Instance.AddTimerTask(2f, () =>
        {
            MonoSingleton<ScannerEffectDemo>.Instance.enabled = false;
            GameObject.Destroy(eff);
        });
    }

    public override void OnUpdate()
    {
        if (SteamScript.RealPause)
        {
            return;
        }
        // Re-applied every update so time stays frozen while the menu is up; when RealPause is
        // set, the scale is left unchanged.
        Time.timeScale = 0;
    }

    /// <summary>
    /// 修改道具后刷新
    /// </summary>
    /// <param name="parms"></param>
    private void OnChangePropInfo(object[] parms)
    {
        RefeshProps();
    }

    public override void Close(params object[] parms)
    {
        // Cleared at once so the delayed callback below can tell whether the menu was reopened
        // during the delay.
        isshow = false;
        if (!Utility.GetCurrentBattleCantShow())
        {
            for (int i = 0; i < godinterators.Count; i++)
            {
                var go = create[i];
                Sequence sequence = DOTween.Sequence();
                // The tween ignores the time scale, which is zero while the menu is open;
                // otherwise it would not advance.
                sequence.SetUpdate(true);
                sequence.Append(go.transform.DOLocalMove(Vector3.zero, 0.2f));
                sequence.Append(go.transform.DOScale(Vector3.zero, 0.2f));
                sequence.Play();
            }
        }
        // Runs after the two 0.2 s tweens. If ShowPicker set isshow again in the meantime, the
        // close is abandoned and the pause state is kept.
        MonoSingleton<Timer>.Instance.AddTimerTask(0.5f, () => { if (isshow) return; base.Close(parms); godinterators.Clear();
            FacadeMgr.BoardMessage(Commands.TipObjExit, this);
            FacadeMgr.BoardMessage(Commands.ShowBattleLine, this, false);
            FacadeMgr.BoardMessage(Commands.OnExitPause, this);
            // Undoes what Open set: the hidden canvases are shown again and the right-click close
            // flag is released.
            FacadeMgr.uiMgr.DynamiCanvas.gameObject.SetActive(true);
            FacadeMgr.uiMgr.DialogCanvas.gameObject.SetActive(true);
            FacadeMgr.cantrightClose = false;
        });
    }

    private void OnDisable()
    {
        // Drops the ring objects created by ShowPicker whenever the menu is disabled.
        Utility.ResetCache(create);
    }

    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        if (Utility.GetCurrentBattleCantShow())
        {
            return;
        }
        currentPlayer = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
        ShowProps(parms);
    }

    public override void Open(params object[] parms)
    {
        // Outside a running battle, or after the battle has finished, the menu closes through the
        // base class without any pause setup.
        if (!SimBattle.StartBattle)
        {
            base.Close();
            return;
        }
        if (MonoSingleton<SimBattle>.Instance.gameIsFinish)
        {
            base.Close();
            return;
        }
        currentPlayer = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
        var systems = ConfigInfo.SystemConfigInfo.Values;
        // The wheel entries are only the system config values whose CanShow returns true at this
        // moment.
        buttonText = systems.Where(x =>
        {
            return x.CanShow();
        }
        ).ToList();
        base.Open(parms);
        ShowPicker();
        transform.SetParent(FacadeMgr.uiMgr.PropMenuCanvas);
        ShowProps(parms);
        FacadeMgr.BoardMessage(Commands.ShowBattleLine, this, true);
        FacadeMgr.BoardMessage(Commands.OnEnterPause, this);
        FacadeMgr.uiMgr.DynamiCanvas.gameObject.SetActive(false);
        FacadeMgr.uiMgr.DialogCanvas.gameObject.SetActive(false);
        // Stays set until the delayed part of Close clears it.
        FacadeMgr.cantrightClose = true;
        if (currentPlayer != null)
        {
            CreatePauseEffect(currentPlayer.transform);
        }
    }

    private ItemInterator<EquipData> GetInterator(int index)
    {
        if (interators == null)
        {
            return null;
        }
        // Returns null for any index that has no created view yet, which tells OnCreate to
        // instantiate one.
        if (interators.Count == 0)
        {
            return null;
        }
        if (interators.Count <= index)
        {
            return null;
        }
        return interators[index];
    }

    private void FillterData()
    {
        showList.Clear();
        foreach (var kv in FacadeMgr.gameData.props)
        {
            var data = kv.Value;
            if (data.GetProp().isUseInBattle)
            {
                showList.Add(data);
            }
        }
        // Ordered by propId, then by highest equip level first within the same id; the list is
        // rebuilt from current game data on each call.
        showList = showList.OrderBy(x => x.propId).ThenByDescending(x => x.GetProp().equipLevel).ToList();
    }

    private void OnCreate(int index)
    {
        if (GetInterator(index) == null)
        {
            // New views are appended, so this branch relies on indices arriving in ascending
            // order.
            var go = ResourceMgr.CreateUIPrefab(propItem, baglayout, false);
            var item = go.AddComponent<PropUseItem>();
            item.propmenu = this;
            interators.Add(item);
            item.SetView(showList[index]);
        }
        else
        {
            (interators[index] as PropUseItem).propmenu = this;
            interators[index].SetView(showList[index]);
            interators[index].ShowInterator();
        }
    }

    /// <summary>
    /// 只刷新道具和装备
    /// </summary>
    private void RefeshProps()
    {
        if (Utility.GetCurrentBattleCantShow())
        {
            return;
        }
        for (int i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }
        // Incrementing here also cancels any staged creation still pending from ShowProps, since
        // the items are then built synchronously.
        propsVersion++;
        FillterData();
        for (int i = 0; i < showList.Count; i++)
        {
            OnCreate(i);
        }
    }

    private void ShowProps(params object[] parms)
    {
        if (Utility.GetCurrentBattleCantShow())
        {
            return;
        }
        for (int i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }
        FillterData();
        // Captured by the callback. If RefeshProps or another ShowProps bumps the counter first,
        // the remaining staged calls return without touching the views.
        int version = ++propsVersion;
        if (showList.Count != 0)
        {
            // Passes the item count and a 0.01 step to Utility's staged creator; each callback
            // builds the view for one index.
            Utility.Instance.CreateFrameDo(showList.Count, 0.01f, (index) =>
            {
                if (version != propsVersion) return;
                OnCreate(index);
            });
        }
    }

    /// <summary>
    /// Left empty, so the base wheel selection and click handling do nothing for this menu.
    /// </summary>
    protected override void SelectButtons()
    {
    }

    protected override void ClickButton()
    {
    }


    #region 宝具技能
    List<ItemInterator<EquipData>> godinterators;
    public override void ShowPicker()
    {
        // Set before the early returns, so a pending Close timer treats the menu as shown even
        // when no ring is built.
        isshow = true;
        var rotate = 0;
        if (Utility.GetCurrentBattleCantShow())
        {
            return;
        }
        var exsits = FacadeMgr.gameData.GetGodWeapons();
        if (exsits.Count == 0)
        {
            return;
        }
        // Ring items are evenly spaced: with 4 god weapons the step is 90, giving angles of 0, 90,
        // 180 and 270 degrees.
        var offsetangle = 360f / exsits.Count;
        for (int i = 0; i < exsits.Count; i++)
        {
            GameObject temp = GameObject.Instantiate(Picker, createTarget);
            var rect = temp.transform;
            rect.localPosition = Vector3.zero;
            // Each item is rotated about z, pushed out along its rotated up axis by radius, then
            // its up is reset so the icon stays upright; at 90 degrees the offset points along
            // negative x.
            var euler = Vector3.forward * (rotate + i * offsetangle);
            rect.localEulerAngles = euler;
            rect.localPosition = rect.up * radius;
            rect.up = Vector3.up;
            Sequence sequence = DOTween.Sequence();
            sequence.SetUpdate(true);
            sequence.Append(rect.DOScale(1f, speed));
            sequence.PlayForward();
            // Tracked in create so Close can animate these objects and OnDisable can reset them.
            create.Add(temp);
            var iter = temp.GetComponent<PropUseGodItem>();
            godinterators.Add(iter);
            iter.SetView(exsits[i]);
            temp.name = exsits[i].propId;
            // A mana cost label is attached to each ring item and shows that weapon's skill AP
            // cost.
            var costcopy = ResourceMgr.CreateUIPrefab("BattleCtrlSystem/ManaCost", rect, false);
            var costtext = Utility.FindChild<Text>(costcopy.transform, "Text");
            costtext.text = exsits[i].GetSkillAPCost().ToString();
        }
        RefreshGod();
    }

    private void RefreshGod()
    {
        // Without the god weapon skill event in the game data, the ring items are not redrawn.
        if (FacadeMgr.gameData.GetEvent(MessageEnum.宝具技能.ToString())==null)
        {
            return; 
        }
        foreach (var item in godinterators)
        {
            // Each ring item is redrawn from its own current data value.
            item.SetView(item.data.Value);
        }
    }


    #endregion

}
