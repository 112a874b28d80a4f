/*
 * Keeps a row of buff icons in sync with the buffs of the currently controlled player. When that
 * player changes, it destroys every icon, drops the old subscriptions and builds icons from the
 * new player's buff dictionary. It then subscribes to that dictionary's add, remove and replace
 * events to keep the icons current. Icons are keyed by the buff's skill id, so one id shows at
 * most one icon.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBuff : MonoBehaviour
{
    public Transform bufflayout;
    /// <summary>
    /// Maps each skill id to its icon object. The keys mirror the icons currently shown.
    /// </summary>
    private Dictionary<string, GameObject> buffs = new Dictionary<string, GameObject>();
    /// <summary>
    /// These three subscriptions belong to the current player's buff dictionary and are disposed
    /// before resubscribing or on destroy.
    /// </summary>
    private IDisposable Add;
    private IDisposable Remove;
    private IDisposable Replace;

    private void Awake()
    {
        FacadeMgr.AddMessage(Commands.CurrentCtrlPlayerChanged, this, OnPlayerChanged);
    }

    public void AddBuffView(BuffData buff)
    {
        // Removing first keeps one icon per skill id, and it also stops `Dictionary.Add` from
        // throwing on a duplicate key.
        RemoveBuffView(buff);
        GameObject go = ResourceMgr.CreateUIPrefab("BuffItem", bufflayout, false);
        BuffView bi = go.GetComponent<BuffView>();
        bi.ShowBuff();
        bi.SetData(buff);
        buffs.Add(buff.skill.Id, go);
    }

    public void RemoveBuffView(BuffData buff)
    {
        if (buffs.ContainsKey(buff.skill.Id))
        {
            Destroy(buffs[buff.skill.Id]);
            buffs.Remove(buff.skill.Id);
        }
    }

    private void OnPlayerChanged(object[] parms)
    {
        ReactiveDictionary<string, BuffData> dict = SimBattle.Instance.CurCtrlPlayer.Value.mybuffs;

        // The icon objects are destroyed here because `ResetAllDis` only clears the map, not the
        // scene objects.
        foreach (KeyValuePair<string, GameObject> item in buffs)
        {
            Destroy(item.Value.gameObject);
        }
        ResetAllDis();

        foreach (var item in dict)
        {
            AddBuffView(item.Value);
        }
        Add = dict.ObserveAdd().Subscribe(s =>
        {
            AddBuffView(s.Value);
        });
        Remove = dict.ObserveRemove().Subscribe(s =>
        {
            RemoveBuffView(s.Value);

        });
        // A replaced buff reuses `AddBuffView`, which drops the old icon for that id before making
        // the new one.
        Replace = dict.ObserveReplace().Subscribe(s =>
        {
            AddBuffView(s.NewValue);
        });

    }

    private void ResetAllDis()
    {
        buffs.Clear();

        if (Add != null)
        {
            Add.Dispose();
        }
        if (Remove != null)
        {
            Remove.Dispose();
        }
        if (Replace != null)
        {
            Replace.Dispose();
        }
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.CurrentCtrlPlayerChanged, this);
        ResetAllDis();
    }
}
