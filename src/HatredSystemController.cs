/*
 * Tracks threat per character in a reactive dictionary. Each OnHartedChange message passes a
 * character and an amount, which is made positive and added to that character's total, but only
 * for objects on the "Player" layer. After each change, the whole table is pushed to the
 * HatredViewSystem UI, which is opened lazily and first at battle start. Queries for the total and
 * maximum skip dead characters. The subscription helpers let a view react to added entries,
 * removed entries and per-entry value changes, each bound to a GameObject's lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;


/// <summary>
/// 仇恨系统类
/// </summary>
public class HatredSystemController : BattleController
{
    // 怪物集合
    public ReactiveDictionary<CharacterBattleCtrl, ReactiveProperty<double>> hatres;

    // 伤害集合
    public ReactiveDictionary<CharacterBattleCtrl, ReactiveProperty<double>> damages;

    public override void Init()
    {
        base.Init();
        // The handler is registered here and removed in Dispose with the same command and owner.
        FacadeMgr.AddMessage(Commands.OnHartedChange, this, OnHartedChange);

        hatres = new ReactiveDictionary<CharacterBattleCtrl, ReactiveProperty<double>>();
        damages = new ReactiveDictionary<CharacterBattleCtrl, ReactiveProperty<double>>();

    }

    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.OnHartedChange, this);
    }

    protected override void OnStartBattle(object[] parms)
    {
        base.OnStartBattle(parms);
        // Reading MUI opens the hatred view if it is not open yet, then initialises it at battle
        // start.
        MUI.Init();
    }

    private void OnHartedChange(params object[] parms)
    {
        CharacterBattleCtrl cb = parms[0] as CharacterBattleCtrl;
        // Only the size of the amount counts: a value of -12.5 adds 12.5. A null or non-character
        // first parameter is ignored.
        float value = Mathf.Abs(Convert.ToSingle(parms[1]));
        if (cb == null)
        {
            return;
        }
        AddHatredInfo(cb, value);
    }

    private HatredViewSystem mui;
    public HatredViewSystem MUI
    {
        get
        {
            if (mui == null)
            {
                // The view is opened through uiMgr and cast to HatredViewSystem. The cast yields
                // null if the result is another type, so the next access would open it again.
                mui = FacadeMgr.uiMgr.OpenUI(SystemType.HatredSystem) as HatredViewSystem;
            }
            return mui;
        }
    }

    /// <summary>
    /// 增加或者修改仇恨记录
    /// </summary>
    /// <param name="cb"></param>
    /// <param name="hatredValue"></param>
    public void AddHatredInfo(CharacterBattleCtrl cb, double hatredValue)
    {
        // Characters outside the "Player" layer are ignored and get no entry.
        if (cb.gameObject.layer != LayerMask.NameToLayer("Player"))
        {
            return;
        }

        // The first report creates the entry with that amount. Later reports add to it: 5 then 3
        // gives 8.
        if (!hatres.ContainsKey(cb))
        {
            hatres.Add(cb, new ReactiveProperty<double>(hatredValue));
        }
        else
        {
            hatres[cb].Value += hatredValue;
        }

        if (MUI != null)
        {
            // The whole table is passed to the view on every change, not just the entry that
            // changed.
            MUI.ResetAllHatred(hatres);
        }
    }

    /// <summary>
    /// 移除仇恨记录
    /// </summary>
    /// <param name="cb"></param>
    public double ClearHatredInfo(CharacterBattleCtrl cb)
    {
        // Returns the removed entry's value, or 0 if the character had no entry.
        double value = 0;
        if (hatres.ContainsKey(cb))
        {
            value = hatres[cb].Value;
            hatres.Remove(cb);
        }
        return value;
    }

    /// <summary>
    /// 移除所有仇恨记录
    /// </summary>
    public void ClearAllHatredInfo()
    {
        hatres.Clear();
    }

    /// <summary>
    /// 获取目标仇恨值
    /// </summary>
    /// <param name="cbc"></param>
    /// <returns></returns>
    public ReactiveProperty<double> GetHatered(CharacterBattleCtrl cbc)
    {
        if (hatres.ContainsKey(cbc))
            return hatres[cbc];
        // Returns null for a character with no entry. ChangeHatered relies on this to skip unknown
        // characters.
        return null;
    }

    /// <summary>
    /// 获取目标仇恨值
    /// </summary>
    /// <param name="cbc"></param>
    /// <returns></returns>
    public double GetHateredValue(CharacterBattleCtrl cbc)
    {
        if (hatres.ContainsKey(cbc))
            return hatres[cbc].Value;
        return 0;
    }

    /// <summary>
    /// 修改目标仇恨值
    /// </summary>
    /// <param name="cbc"></param>
    /// <param name="value"></param>
    public void ChangeHatered(CharacterBattleCtrl cbc, double value)
    {
        var temp = GetHatered(cbc);
        if (temp != null)
        {
            // The value is replaced rather than added to, and characters without an entry are left
            // untouched.
            temp.Value = value;
        }
    }

    /// <summary>
    /// 获取所有仇恨值
    /// </summary>
    /// <returns></returns>
    public double GetTotalHatred()
    {
        double totalHatred = 0;
        foreach (var item in hatres)
        {
            // Dead characters are skipped, so their stored threat does not count toward the total.
            if (item.Key.isDead) continue;
            totalHatred += item.Value.Value;
        }
        return totalHatred;
    }

    /// <summary>
    /// 获取最大仇恨值的人
    /// </summary>
    /// <returns></returns>
    public CharacterBattleCtrl GetMaxHatred()
    {
        CharacterBattleCtrl cbcTmp = null;
        // The search starts at 0 and only a strictly larger value replaces the current best. It
        // returns null when every living entry is 0 or less, and on a tie the entry iterated first
        // is kept: with A = 5 and B = 5, A wins if it comes first.
        double maxHatred = 0;
        foreach (var item in hatres)
        {
            if (item.Key.isDead) continue;
            if (item.Value.Value > maxHatred)
            {
                cbcTmp = item.Key;
                maxHatred = item.Value.Value;
            }
        }
        return cbcTmp;
    }

    /// <summary>
    /// 获取最大仇恨的值
    /// </summary>
    /// <returns></returns>
    public double GetMaxHatredValue()
    {
        // Uses the same rules as GetMaxHatred but returns the value, giving 0 when no living entry
        // is above 0.
        double maxHatred = 0;
        foreach (var item in hatres)
        {
            if (item.Key.isDead) continue;
            if (item.Value.Value > maxHatred)
            {
                maxHatred = item.Value.Value;
            }
        }
        return maxHatred;
    }


    public void OnAddEvent(Action<CharacterBattleCtrl, double> callback, GameObject go)
    {
        // Each new entry reports its starting value, then gets a value subscription through
        // OnValueChanged. Both are disposed when go is destroyed.
        hatres.ObserveAdd().Subscribe(value =>
        {
            callback.Invoke(value.Key, value.Value.Value);
            OnValueChanged(value.Key, callback, go);
        }).AddTo(go);
    }
    public void OnRemoveEvent(Action<CharacterBattleCtrl, double> callback, GameObject go)
    {
        hatres.ObserveRemove().Subscribe(value =>
        {
            callback.Invoke(value.Key, value.Value.Value);
        }).AddTo(go);
    }

    public void OnValueChanged(CharacterBattleCtrl value, Action<CharacterBattleCtrl, double> callback, GameObject go)
    {
        // The indexer requires the key to exist. A UniRx ReactiveProperty pushes its current value
        // on subscribe, so the callback receives the present value straight away and every later
        // change after it.
        hatres[value].Subscribe(x =>
        {
            callback.Invoke(value, x);
        }).AddTo(go);
    }
}
