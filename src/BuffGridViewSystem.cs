/*
 * Shows one entry per god weapon from gameData, redraws them every second and lets a key cycle
 * which one is active. Entries are created once in Awake and matched to the gods list by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Event = GameTypes.Event;
using static GameTypes;

public class BuffGridViewSystem : MonoBehaviour
{

    private void Awake()
    {
        CreateGods();
        // The timer is tied to this object's lifetime through AddTo.
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(x =>
        {
            RefreshGodItems();
        }).AddTo(this);
    }
    public Transform bufflayout;
    public GameObject item;
    List<PropUseGodItem> godinterators;
    private List<EquipData> gods;
    int index;
    void Update()
    {
        if (InputManager.GetKeyDown(FacadeMgr.inputMgr.SwitchGod))
        {
            ShiftToNextGod();
        }
    }

    /// <summary>
    /// The index wraps around: with three entries, index 2 advances to 0. Switching needs at least
    /// two entries, but the sound plays regardless.
    /// </summary>
    private void ShiftToNextGod()
    {
        if (godinterators.Count >= 2)
        {
            index++;
            index %= godinterators.Count;
            godinterators[index].onClick.Invoke();
        }
        SoundManager.Create2DAudio("GodSwitch", false);
        RefreshGodItems();
    }

    void CreateGods()
    {
        if (gods == null)
        {
            gods = new List<EquipData>();
        }

        // Replaces the list made above; a null result leaves no entries.
        gods = FacadeMgr.gameData.GetGodWeapons();
        if (godinterators == null)
        {
            godinterators = new List<PropUseGodItem>();
        }

        if (gods == null) return;
        for (int i = 0; i < gods.Count; i++)
        {
            var iteminfo = Instantiate(item, bufflayout);
            var inter = iteminfo.GetComponent<PropUseGodItem>();
            godinterators.Add(inter);
            inter.SetView(gods[i]);
            iteminfo.SetActive(true);
            inter.HideLevel();
        }
    }
    /// <summary>
    /// Re-applies the same EquipData objects so their current state shows.
    /// </summary>
    void RefreshGodItems()
    {
        if (gods == null) return;
        for (int i = 0; i < gods.Count; i++)
        {
            godinterators[i].SetView(gods[i]);
            godinterators[i].HideLevel();
        }
    }
}
