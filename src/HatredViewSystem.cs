/*
 * A battle panel with three lists, each shown or hidden by its own toggle: hatred per character,
 * and each player's share of total damage and total healing. Init hooks the hatred controller's
 * add and remove events and starts three one-second timers. Each tick creates any missing row
 * prefabs, gives every row its value against the summed total, and re-sorts the hatred rows by
 * fill amount. OnAwake must run before the first tick, because it creates the dictionaries and
 * sets HSC.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HatredViewSystem : MUIBase
{
    /// <summary>
    /// Hatred rows are keyed by the character's cnName, so two characters with the same name share
    /// one row.
    /// </summary>
    public Dictionary<string, HatredItem> items;
    public Transform hatlayout;
    public Transform damlayout;
    public Transform curelayout;
    public HatredSystemController HSC;
    /// <summary>
    /// Damage and healing rows are keyed by the character controller itself, unlike the hatred
    /// rows.
    /// </summary>
    public Dictionary<CharacterBattleCtrl, HatredItem> damageItems;
    public Dictionary<CharacterBattleCtrl, HatredItem> cureItems;
    public GameObject HAT;
    public GameObject DAM;
    public GameObject CURE;
    public Toggle hatToggle;
    public Toggle damToggle;
    public Toggle cureToggle;


    public override void OnAwake()
    {
        base.OnAwake();
        items = new Dictionary<string, HatredItem>();
        damageItems = new Dictionary<CharacterBattleCtrl, HatredItem>();
        cureItems = new Dictionary<CharacterBattleCtrl, HatredItem>();
        // RefreshAllHatred reads this HSC field. The Hs property below fetches the controller
        // again, lazily, for Init and ShowInfo.
        HSC = MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>();
        hatToggle.onValueChanged.AddListener((UnityAction<bool>) ((active) => { HAT.SetActive(active); }));
        damToggle.onValueChanged.AddListener((UnityAction<bool>) ((active) => { DAM.SetActive(active); }));
        cureToggle.onValueChanged.AddListener((UnityAction<bool>) ((active) => { CURE.SetActive(active); }));
    }

    /// <summary>
    /// Adds a DamView row for each player not seen before, sums totalDamage over the current
    /// players, then gives that sum to every row in the dictionary. Example: players with 300 and
    /// 100 damage give a total of 400, so the rows get 400 with 300 and 400 with 100.
    /// </summary>
    private void RefreshDamage()
    {
        double total = 0;
        foreach (var player in MonoSingleton<SimBattle>.Instance.players)
        {
            if (!damageItems.ContainsKey(player))
            {
                var go = ResourceMgr.CreateUIPrefab("HatredSystem/DamView", damlayout);
                var dmageItem = go.GetComponent<HatredItem>();
                damageItems.Add(player, dmageItem);
            }

            total += player.totalDamage;
        }

        foreach (var item in damageItems)
        {
            item.Value.SetView(item.Key, total, item.Key.totalDamage);
        }
    }

    /// <summary>
    /// Works the same way as RefreshDamage, using totalCure and CureView rows.
    /// </summary>
    private void RefreshAllCure()
    {
        double total = 0;
        foreach (var player in MonoSingleton<SimBattle>.Instance.players)
        {
            if (!cureItems.ContainsKey(player))
            {
                var go = ResourceMgr.CreateUIPrefab("HatredSystem/CureView", curelayout);
                var dmageItem = go.GetComponent<HatredItem>();
                cureItems.Add(player, dmageItem);
            }

            total += player.totalCure;
        }

        foreach (var item in cureItems)
        {
            item.Value.SetView(item.Key, total, item.Key.totalCure);
        }
    }

    /// <summary>
    /// Copies each controller value into the matching row's currentHs. The indexer throws
    /// KeyNotFoundException for a character with no row yet, so ShowInfo must already have created
    /// every row.
    /// </summary>
    public void ResetAllHatred(ReactiveDictionary<CharacterBattleCtrl, ReactiveProperty<double>> hatres)
    {
        foreach (var item in hatres)
        {
            items[item.Key.charData.cnName].currentHs = item.Value.Value;
        }
    }

    public HatredSystemController Hs
    {
        get
        {
            if (hs == null)
            {
                hs = MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>();
            }

            return hs;
        }
    }

    private HatredSystemController hs;

    public void Init()
    {
        // An add event shows or updates the character's row, and a remove event hides it through
        // the hide flag.
        Hs.OnAddEvent((key, value) => { ShowInfo(key, value); }, gameObject);
        Hs.OnRemoveEvent((key, value) => { ShowInfo(key, value, true); }, gameObject);
        // AddTo ties each interval to this component, so the timers stop when it is destroyed.
        // Calling Init again adds a second set of handlers and timers.
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(x => RefreshAllHatred()).AddTo(this);
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(x => RefreshDamage()).AddTo(this);
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(x => RefreshAllCure()).AddTo(this);
    }

    private void ShowInfo(CharacterBattleCtrl player, double value, bool hide = false)
    {
        var playerName = player.charData.cnName;
        // Rows never receive a total below 1; for example, a total of 0 is passed as 1.
        var total = Hs.GetTotalHatred();
        if (total < 1)
        {
            total = 1;
        }

        if (hide)
        {
            // Hiding only affects an existing row, so a character removed before it was ever shown
            // gets no row.
            if (items.ContainsKey(playerName))
            {
                items[playerName].gameObject.SetActive(false);
                items[playerName].Dead();
                items[playerName].transform.SetAsLastSibling();
            }
        }
        else
        {
            if (items.ContainsKey(playerName))
            {
                items[playerName].gameObject.SetActive(true);
                items[playerName].RefreshView(player, total, value);
            }
            else
            {
                // A name seen for the first time gets a new row through SetView; later updates go
                // through RefreshView.
                var go = ResourceMgr.CreateUIPrefab("HatredSystem/HatedView", hatlayout);

                var item = go.GetComponent<HatredItem>();
                items.Add(playerName, item);
                item.SetView(player, total, value);
            }
        }

        // Every show or hide re-sorts the whole hatred list.
        Refresh();
    }

    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        // Moving each row to last sibling in descending fill order leaves the highest fill first.
        // Example: fills 0.2, 0.7 and 0.5 are moved in the order 0.7, 0.5, 0.2, and end up in that
        // order. Hidden rows are sorted too.
        foreach (var item in items.OrderByDescending(x => x.Value.value.fillAmount).ToList())
        {
            item.Value.transform.SetAsLastSibling();
        }
    }

    private void RefreshAllHatred()
    {
        // Dead characters are passed with hide set to true, so every tick hides their rows again.
        if (HSC.hatres != null)
        {
            foreach (var item in HSC.hatres)
            {
                ShowInfo(item.Key, item.Value.Value, item.Key.isDead);
            }
        }
    }
}
