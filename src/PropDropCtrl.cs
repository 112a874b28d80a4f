/*
 * Turns drop configs into collectable items. CreateFishPre rolls one weighted fishing drop, and
 * CreateDrops or a caller passes a list to CreateFishDrop. Each drop becomes a chest model flung
 * near the target, with a floating name label and a sound. Low-quality herbs and materials fly to
 * the target and enter the inventory by themselves. Other drops wait for a label click, and Finish
 * clicks all pending labels at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;


public class PropDropCtrl : MonoSingleton<PropDropCtrl>
{
    protected override void Initialize()
    {
    }

    //药头或宝箱，有几率直接给的道具在这里做表现
    public void CreateDrops(string dropId, string subDropId, Transform target)
    {
        // Hands the fetched list straight to CreateFishDrop, so chest and potion drops share the
        // catch presentation.
        var drops = DropConfig.GetDropPropBySubName(dropId, subDropId);
        CreateFishDrop(drops, target);
    }

    /// <summary>
    /// 根据渔获获得的道具
    /// </summary>
    /// <param name="dropId"></param>
    /// <param name="subDropId"></param>
    /// <returns></returns>
    public List<DropConfig.DropPropConfig> CreateFishPre(string dropId, string subDropId)
    {
        DropConfig drop = DropConfig.GetConfig(dropId + "_" + subDropId);
        //按大到小排序
        List<DropGroup> drops = new List<DropGroup>();
        foreach (var item in drop.dgs)
        {
            drops.Add(item);
        }
        drops = drops.OrderByDescending(x => x.rate).ToList();

        //计算真是的概率池子里的数值
        float[] configRate = drops.Select(x => x.rate).ToArray();
        //0-100的随机数
        int rate = Utility.RollRound(0, 101);
        // Walks the rates in descending order, adding each to a running sum until the roll fits.
        // With rates 50, 30, 20 and a roll of 65, the sum reaches 50 and then 80, so index 1 is
        // chosen. If the roll is above the total of all rates, no break happens and index stays 0,
        // the group with the largest rate.
        int index = 0;
        float sum = 0;
        for (int i = 0; i < configRate.Length; i++)
        {
            sum += configRate[i];
            //如果当前概率池子里的累计小于随机到的数值，说明就是当前index对应的
            if (rate <= sum)
            {
                index = i;
                break;
            }
        }
        var group = drops[index];


        List<OneDropConfig> dfs = new List<OneDropConfig>();
        foreach (var item in @group.dropList)
        {
            dfs.Add(item);
        }

        OneDropConfig dp;

        DropConfig.KunthDurstenfeldShuffle(dfs);

        // One entry of the chosen group is taken at random and its amount rolled between its min
        // and max, so the result always holds exactly one drop.
        dp = dfs[Utility.RollIndex(0, dfs.Count)];

        List<DropConfig.DropPropConfig> drops2 = new List<DropConfig.DropPropConfig>();
        DropConfig.DropPropConfig pro = new DropConfig.DropPropConfig(dp.dropPropId, Utility.RollRound(dp.min, dp.max));
        drops2.Add(pro);

        return drops2;
    }

    //渔获的表现
    public void CreateFishDrop(List<DropConfig.DropPropConfig> drops, Transform target)
    {
        // The callback reads drops[p], so p serves as the index of the drop being shown.
        Utility.Instance.CreateFrameDo(drops.Count, p =>
        {
            var curDrop = drops[p];
            var startPos = target.transform.position + Vector3.up * 1f;
            var endPos = startPos + UnityEngine.Random.insideUnitSphere * 1f;
            endPos.y = Mathf.Abs(endPos.y);

            // The chest prefab is chosen by the numeric quality, and the explosion force from
            // startPos scatters it from just above the target.
            var item = ResourceMgr.CreateObj("Models/Chests/" + (int)curDrop.config.quality, endPos);
            item.GetComponent<Rigidbody>().AddExplosionForce(10, startPos, 5);

            //道具名字
            var name = ResourceMgr.CreateUIPrefab("dropItemName", FacadeMgr.uiMgr.NameCanvas, false);
            var f = name.AddComponent<FollowObjectUI>();
            f.SetView(curDrop.config, item.transform, curDrop.num);

            SoundManager.Create2DAudio(curDrop.config.propfuc.ToString(), false);

            //只有药草和素材会自动飞入背包
            if ((int)curDrop.config.quality <= 1)
            {
                if (curDrop.config.propfuc == GameTypes.PropFuc.药草 || curDrop.config.propfuc == GameTypes.PropFuc.素材)
                {
                    Observable.Timer(TimeSpan.FromSeconds(1.5)).Subscribe(X =>
                    {
                        var t = item.AddComponent<TweenTransform>();
                        t.AddOnFinished(() =>
                        {
                            GameObject.Destroy(name);
                            GameObject.Destroy(item);
                            FacadeMgr.gameData.AddEquipByConfig(drops[p].config.Id, drops[p].num);
                        }
                      );
                        t.from = item.transform;
                        t.to = target;
                        t.PlayForward();
                    }).AddTo(f);
                    // Returning here keeps auto-collected drops out of the buttons list, so Finish
                    // never touches them.
                    return;
                }

            }

            //自己手动拾取的
            var button = name.GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                var t = item.AddComponent<TweenTransform>();

                // The inventory is credited at click time, before the fly-back tween ends; the
                // label and chest are destroyed only when it finishes.
                FacadeMgr.gameData.AddEquipByConfig(drops[p].config.Id, drops[p].num, false, true);
                button.interactable = true;
                button.onClick.RemoveAllListeners();

                t.AddOnFinished(() =>
                {
                    GameObject.Destroy(name);
                    GameObject.Destroy(item);
                });
                t.from = item.transform;
                t.to = target;
                t.PlayForward();
            }
          );
            buttons.Add(name.GetComponent<Button>());

        });


    }
    private List<Button> buttons = new List<Button>();
    /// <summary>
    /// Collects every pending manual drop by invoking its click handler, then shows one message and
    /// empties the list; labels already destroyed compare equal to null under Unity's equality and
    /// are skipped.
    /// </summary>
    public void Finish()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            var button = buttons[i];
            if (button != null)
            {
                button.onClick?.Invoke();
            }

        }
        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90048));
        buttons.Clear();
    }
}
