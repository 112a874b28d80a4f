/*
 * Shows one countdown badge per monster in SimBattle.leftTimes. The dictionary is polled for count
 * changes, and a view is created for each new monster key. Each view gets the monster's face icon
 * and follows the monster's count through a subscription. RoundViews maps each monster to its
 * view, so a monster is never given a second view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class RoundTimeView : MonoBehaviour
{
    private Dictionary<MonsterData, EnmeyTimerView> RoundViews = new Dictionary<MonsterData, EnmeyTimerView>();
    public GameObject roudView;
    public Transform layout;

    public void Init()
    {
        // ObserveEveryValueChanged polls the dictionary count every frame. So views are added for
        // new monsters, but a change in a value alone does not trigger this block.
        MonoSingleton<SimBattle>.Instance.leftTimes.ObserveEveryValueChanged(kv => kv.Count).Subscribe(cout =>
        {
            foreach (var item in MonoSingleton<SimBattle>.Instance.leftTimes)
            {
                if (!RoundViews.ContainsKey(item.Key))
                {
                    EnmeyTimerView view = ResourceMgr.CreateUIPrefab(roudView, layout, false).GetComponent<EnmeyTimerView>(); ;
                    view.gameObject.SetActive(true);
                    RoundViews.Add(item.Key, view);
                    RoundViews[item.Key].icon.sprite = CharacterData.GetCharacter(item.Key.monsterId).GetFaceIcon();
                    view.leftCount.text = item.Value.ToString();
                    // Each new view subscribes directly to its monster's counter, so the text
                    // follows later changes without further polling.
                    item.Value.Subscribe(x => view.leftCount.text = x.ToString()).AddTo(this);
                }
            }
        }).AddTo(this);
        // Entries present at Init also get a subscription that updates their view's text whenever
        // the counter emits.
        var caches = MonoSingleton<SimBattle>.Instance.leftTimes.ToList();
        for (int i = 0; i < caches.Count; i++)
        {
            var item = caches[i];
            item.Value.Subscribe(x =>
            {
                if (RoundViews.ContainsKey(item.Key))
                {
                    RoundViews[item.Key].leftCount.text = item.Value.ToString();
                }
            }).AddTo(this);
        }
        MonoSingleton<SimBattle>.Instance.leftTimes.ObserveEveryValueChanged(v => v.Values).Subscribe(_ =>
        {
            foreach (var item in MonoSingleton<SimBattle>.Instance.leftTimes)
            {

            }
        }).AddTo(this);
    }
}
