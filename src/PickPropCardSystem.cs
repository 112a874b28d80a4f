/*
 * Shows a row of prop cards to pick from, with Open choosing one of four modes from parms[0]:
 * random props from a drop group, random props from a given config array, props to remove, or a
 * drop group whose cards are all taken together. Each mode parses the remaining parms into an
 * IParam subclass that carries the card count, the shown data and the card face type, and
 * CreatePropsCard turns that into placeholder points and then cards. The placeholder points live
 * in a static list so that the static PickAWayPoint can hand out and consume their positions. An
 * OnPropCardPicked message hides the whole panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

/// <summary>
/// One drop entry: a prop id and how many of it.
/// </summary>
[Serializable]
public class PickPropConfig
{
    public string Id;
    public int num;
}

public class PickPropCardSystem : MUIBase
{
    public Text title;
    public static List<GameObject> tpoints = new List<GameObject>();
    List<GameObject> waycards = new List<GameObject>();//选择路线时可以选择的卡牌
    public Transform center;
    public Transform layout;
    string cardPointPath = "PickWaySystem/CardPoint";
    string wayCard = "GuessPropSystem/PropCard";
    /// <summary>
    /// Set in Open and read later by CreatePropsCard inside its delayed callback.
    /// </summary>
    PickPropUseConfig configType;

    public override void OnAwake()
    {
        base.OnAwake();
        command.AddMessage(Commands.OnPropCardPicked, this, OnPropCardPicked);
    }

    void OnPropCardPicked(params object[] parms)
    {
        // Any picked card closes the panel by deactivating its object.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 0 PickPropType 选择卡片得到什么
    /// 1 PickPropUseConfig 通过哪种掉落组的类型
    /// ----
    /// ----使用组内id
    /// 2 dropGroupId 掉落组id
    /// 3 掉落的道具数量
    /// 4 掉落局限的组
    /// 5 PickednNum 组内被扣掉的组数量
    /// 6 ExsitednProp 是否排除组内已经存在的问题
    /// ----使用直接配置的数据
    /// 2 drops 指示掉落的数据
    /// 3 num 掉落多少个
    /// 4 pickNum 预备选择几个
    /// </summary>
    /// <param name="parms"></param>
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // Convert.ToInt32 accepts a boxed int or enum; a value that matches no case leaves the
        // panel open with no cards.
        configType = (PickPropUseConfig)Convert.ToInt32(parms[0]);
        switch (configType)
        {
            case PickPropUseConfig.UseDropGroup:
                UseDropGroup(parms);
                break;
            case PickPropUseConfig.ShowbyConfigs:
                ShowByConfigs(parms);
                break;
            case PickPropUseConfig.RemoveProps:
                RemoveProps(parms);
                break;
            case PickPropUseConfig.GiveAllProps:
                GiveAllProps(parms);
                break;
        }
    }

    void UseDropGroup(params object[] parms)
    {
        List<PickPropConfig> drops = new List<PickPropConfig>();
        var param = new ShowbyGroupParam(parms, drops);
        GetDropGroupDataByNum(param, drops);
        CreatePropsCard(param);
        title.text = Localization.Get(90567);
    }

    /// <summary>
    /// 得到掉落组数据
    /// </summary>
    /// <returns></returns>
    static void GetDropGroupDataByNum(ShowbyGroupParam param, List<PickPropConfig> PickPropConfigs)
    {
        var config = DropConfig.GetConfig(param.dropId);
        // The first group whose name equals pickGroupName is the default source.
        var oneAccDrops = config.dgs.Where(x => x.groupName.Equals(param.pickGroupName)).ToArray()[0].dropList.ToArray();
        var locationDropGroup = config.dgs.Where(x => x.groupName.Equals(FacadeMgr.gameData.currentMapRootName.Value)).ToArray();
        // A group named after the current map root replaces the default group, and both branches
        // then pick in the same way.
        if (locationDropGroup.Length == 0)//没有本地地址，副本词条
        {
            OneDropConfig[] drops = new OneDropConfig[oneAccDrops.Length];
            // Picked entries are removed from this separate candidate list, so the config's own
            // list is untouched.
            Array.Copy(oneAccDrops, drops, oneAccDrops.Length);
            var candidate = drops.ToList();
            // Picks without replacement and never more than there are entries: asking for 4 from 3
            // entries gives 3, and param.num is lowered to match.
            var pickNum = Mathf.Min(candidate.Count, param.num);
            param.num = pickNum;
            for (int i = 0; i < pickNum; i++)
            {
                var index = Utility.RollIndex(0, candidate.Count);
                var dons = candidate[index];
                // The upper bound of RollIndex is exclusive, as the index rolls show, so the +1
                // makes max reachable: min 1 and max 3 give 1 to 3.
                PickPropConfigs.Add(new PickPropConfig
                {
                    Id = dons.dropPropId,
                    num = Utility.RollIndex(dons.min, dons.max + 1)//如果最小和最大值相同，返回最小值
                });
                candidate.RemoveAt(index);
            }
        }
        else//有本地地址
        {
            oneAccDrops = locationDropGroup[0].dropList.ToArray();
            OneDropConfig[] drops = new OneDropConfig[oneAccDrops.Length];
            Array.Copy(oneAccDrops, drops, oneAccDrops.Length);
            var candidate = drops.ToList();
            var pickNum = Mathf.Min(candidate.Count, param.num);
            param.num = pickNum;
            for (int i = 0; i < pickNum; i++)
            {
                var index = Utility.RollIndex(0, candidate.Count);
                var dons = candidate[index];
                PickPropConfigs.Add(new PickPropConfig
                {
                    Id = dons.dropPropId,
                    num = Utility.RollIndex(dons.min, dons.max + 1)
                });
                candidate.RemoveAt(index);
            }
        }

        //需要排除已经拥有的道具
        var removeNum = 0;
        // Drops every picked entry whose Id equals the propId of a prop the player already owns.
        if (param.excluedeOwnProp)
        {
            List<PickPropConfig> removeList = new List<PickPropConfig>();
            for (int i = 0; i < PickPropConfigs.Count; i++)
            {
                foreach (var prop in FacadeMgr.gameData.props.Values)
                {
                    if (prop.propId.Equals(PickPropConfigs[i].Id))
                    {
                        removeList.Add(PickPropConfigs[i]);
                        break;
                    }
                }
            }

            foreach (var remo in removeList)
            {
                PickPropConfigs.Remove(remo);
            }
            removeNum = removeList.Count;
        }

        // Example: 3 picked and 1 already owned leaves 2 entries and sets param.num to 2, so the
        // card count matches the list.
        param.num -= removeNum;
    }

    void ShowByConfigs(params object[] parms)
    {
        List<PickPropConfig> showConfigs = new List<PickPropConfig>();
        var param = new ShowbyConfigParam(parms, showConfigs);
        PickPropConfig[] allconfigs = new PickPropConfig[param.drops.Length];
        Array.Copy(param.drops, allconfigs, param.drops.Length);
        var candidates = allconfigs.ToList();
        // Picks num distinct configs at random; num is not capped here, so parms[3] must not
        // exceed the array length.
        for (int i = 0; i < param.num; i++)
        {
            var index = Utility.RollIndex(0, candidates.Count);
            showConfigs.Add(candidates[index]);
            candidates.RemoveAt(index);
        }

        CreatePropsCard(param);
        title.text = Localization.Get(90567);
    }

    void RemoveProps(params object[] parms)
    {
        // The list of long ids serves as both the card data and removeProps.
        var removeProps = parms[2] as List<long>;
        var param = new RemoveParam(parms, removeProps);
        CreatePropsCard(param);
        title.text = Localization.Get(90568);
    }

    void GiveAllProps(params object[] parms)
    {
        List<PickPropConfig> showConfigs = new List<PickPropConfig>();
        var param = new GiveAllPropsParam(parms, showConfigs);
        // Shares group parsing and picking with UseDropGroup and differs only in the title and in
        // the click handling that CreatePropsCard adds for this mode.
        GetDropGroupDataByNum(param, showConfigs);
        CreatePropsCard(param);
        title.text = Localization.Get(90569);
    }

    /// <summary>
    /// Base for the per-mode parameters: num is the number of cards to create, data is the list the
    /// cards show, and propType decides whether cards flip or show their face; the constructor
    /// stores only data, and each subclass parses parms itself.
    /// </summary>
    public abstract class IParam<T>
    {
        public PickPropType propType;
        public int num;
        public IList<T> data;
        protected IParam(object[] parms, IList<T> data)
        {
            this.data = data;
        }

        public virtual void DoCardWay(PropCard card, Transform center, int index, PickPropUseConfig pickPropType)
        {
            // Passes the whole parameter object and the card's index to the card.
            card.SetView(this, center, index, pickPropType);
        }
    }

    private class ShowbyGroupParam : IParam<PickPropConfig>
    {
        public string dropId;
        public string pickGroupName;
        public int pickednum;
        public bool excluedeOwnProp;
        public ShowbyGroupParam(object[] parms, IList<PickPropConfig> data) : base(parms, data)
        {
            // A direct unboxing cast, so parms[1] must be boxed as PickPropType or its underlying
            // integer type; RemoveParam converts instead.
            propType = (PickPropType)parms[1];
            dropId = parms[2].ToString();
            num = Utility.CTInt(parms[3]);
            pickGroupName = parms[4].ToString();
            pickednum = Utility.CTInt(parms[5]);
            // The exclude flag is read only when exactly seven parms are given; otherwise it stays
            // false.
            if (parms.Length == 7)
            {
                excluedeOwnProp = Utility.CTBoolean(parms[6]);
            }
        }
    }

    private class ShowbyConfigParam : IParam<PickPropConfig>
    {
        public PickPropConfig[] drops;
        public int pickNum;

        public ShowbyConfigParam(object[] parms, IList<PickPropConfig> data) : base(parms, data)
        {
            propType = (PickPropType)parms[1];
            drops = parms[2] as PickPropConfig[];
            num = Utility.CTInt(parms[3]);
            pickNum = Utility.CTInt(parms[4]);
        }
    }

    private class RemoveParam : IParam<long>
    {
        public List<long> removeProps;

        public RemoveParam(object[] parms, IList<long> data) : base(parms, data)
        {
            propType = (PickPropType)Convert.ToInt32(parms[1]);
            removeProps = parms[2] as List<long>;
            // The card count comes straight from parms[3], with no random pick.
            num = Utility.CTInt(parms[3]);
        }
    }

    private class GiveAllPropsParam : ShowbyGroupParam
    {
        public GiveAllPropsParam(object[] parms, IList<PickPropConfig> data) : base(parms, data)
        {

        }
    }
    void CreatePropsCard<T>(IParam<T> param)
    {
        // Earlier placeholders are destroyed and both lists are reset before new ones are made, so
        // reopening does not stack rows.
        for (int i = 0; i < tpoints.Count; i++)
        {
            Destroy(tpoints[i]);
        }
        Utility.ResetCache(tpoints);
        Utility.ResetCache(waycards);
        for (int i = 0; i < param.num; i++)
        {
            GameObject tPoint = ResourceMgr.CreateUIPrefab(cardPointPath, layout, false);
            tpoints.Add(tPoint);
        }
        // Cards are created one second later and take each point's position at that moment; they
        // are parented to this transform, not to layout, so the points only fix where the cards
        // go.
        Sequence s = DOTween.Sequence();
        s.AppendInterval(1f);
        s.AppendCallback(() =>
        {
            for (int i = 0; i < param.num; i++)
            {
                GameObject waycardobj = ResourceMgr.CreateUIPrefab(wayCard, transform, false);
                waycardobj.transform.position = tpoints[i].transform.position;
                waycards.Add(waycardobj);
            }

            for (int i = 0; i < waycards.Count; i++)
            {
                var wayCardScrpt = waycards[i].GetComponent<PropCard>();
                param.DoCardWay(wayCardScrpt, center, i, configType);

                // HideBack cards start a rotation, and every other type shows its face at once.
                if (param.propType == PickPropType.HideBack)    wayCardScrpt.StartRotation();
                else    wayCardScrpt.DirShow();
                // In GiveAllProps mode, clicking any card calls Clicked on every card, so all of
                // them are taken together.
                if (configType == PickPropUseConfig.GiveAllProps)
                {
                    wayCardScrpt.OnPointerClickEvent += () =>
                    {
                        foreach (var waycard in waycards)
                            waycard.GetComponent<PropCard>().Clicked();
                    };
                }
            }
        });
        s.PlayForward();
    }
    
    /// <summary>
    /// Returns the position of a random point and then destroys and removes that point, so each
    /// point is handed out once; returns Vector3.zero when none are left.
    /// </summary>
    public static Vector3 PickAWayPoint()
    {
        if (tpoints.Count > 0)
        {
            int rando = Utility.RollIndex(0, tpoints.Count);
            Vector3 v = tpoints[rando].transform.position;
            Destroy(tpoints[rando]);
            tpoints.RemoveAt(rando);
            return v;
        }
        return Vector3.zero;
    }
}
