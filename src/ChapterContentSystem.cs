/*
 * Shows the chapter overview for the current map: its name, a typed-out description, and its
 * enemies, souls, hallows and drop props, each as an icon with a hover tip. Open fills everything
 * through MapData, fades the panel in and scales it forward, then types the description. Close
 * scales the panel back, fades it out and only then runs the base close. Spawned icons are kept in
 * creates so the next MapData can reset them, and the sets field carries enemy ids from
 * CreateEnemys to CreateSpeicalProps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using UniRx;
public class ChapterContentSystem : MUIBase
{
    public Text MapName;
    public Text MapContent;
    public Image bossFace;
    public Text bossName;
    public Button close;
    public Transform awardsTrans;
    public Image mapImage;
    public TweenScaler tweenScaler;
    CanvasGroup cg;
    public Button enterMap;
    MapConfig config;
    public Transform bossTrans;
    public Transform hallowTrans;
    public Transform soulTrans;
    public Transform SpeaicalPropTrans;
    public GameObject characterItem;
    public GameObject propItem;
    public GameObject hallowItem;

    public override void OnAwake()
    {
        base.OnAwake();
        close.OnClickAsObservable().Subscribe(x =>
        {
            Close();
        }).AddTo(close);


        // The fade group sits on the scaled panel, so fade and scale act on the same object.
        cg = tweenScaler.GetComponent<CanvasGroup>();

        enterMap.onClick.AddListener(() =>
        {
            // Maps flagged cantDo show message 90486 instead; otherwise the PlayMaker FSM on
            // MainMapController is moved to its MapConfirm state.
            if (config.cantDo)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90486));
                return;
            }

            var master = GameObject.Find("MainMapController");
            var player = master.GetComponent<PlayMakerFSM>();
            player.SetState("MapConfirm");

        });
    }


    /// <summary>
    /// The create calls must keep this order, because CreateEnemys fills the sets field that
    /// CreateSpeicalProps reads.
    /// </summary>
    private void MapData()
    {
        var id = FacadeMgr.gameData.currentMapRootName.Value;
        config = ConfigInfo.GetMapConfig(id);
        MapName.text = "";
        MapContent.text = "";
        MapName.text = config.ShowName;
        // Resets the icons spawned by the previous opening before new ones are made.
        Utility.ResetCache(creates);
        CreateEnemys();
        CreateSouls();
        CreateHallows();
        CreateSpeicalProps();
    }

    /// <summary>
    /// Collects drop props in two steps. First it takes every prop from the drop groups of the
    /// map's monster groups whose group name matches the drop's sub name. Then it adds the drop ids
    /// for each enemy id that CreateEnemys left in the sets field. The HashSet keeps one entry per
    /// prop id, so a prop dropped by two monsters shows once.
    /// </summary>
    private void CreateSpeicalProps()
    {
        HashSet<string> sets = new HashSet<string>();
        if (config != null && config.monster != null)
        {
            foreach (var m in config.monster)
            {
                var dropconfig = MonsterConfig.GetGroup(m).drops;
                foreach (var dropgroup in dropconfig)
                {
                    var groupconfig = DropConfig.GetConfig(dropgroup.dropId);
                    foreach (var item in groupconfig.dgs)
                    {
                        if (item.groupName.Equals(dropgroup.dropSubName))
                        {
                            foreach (var p in item.dropList.Select(x => x.dropPropId))
                            {
                                if (!sets.Contains(p))
                                {
                                    sets.Add(p);
                                }
                            }
                        }
                    }
                }
            }
        }

        foreach (var drop in this.sets)
        {
            var dropconfig = CharacterDropConfig.GetCharacterDropConfig(drop);
            if (dropconfig != null && dropconfig.drops != null)
            {
                foreach (var item in dropconfig.drops)
                {
                    sets.Add(item.dropId);
                }
            }
        }

        // Icons are spawned from the highest prop quality down, one per index passed to
        // CreateFrameDo.
        var sortedsets = sets.OrderByDescending(x => ConfigInfo.GetProp(x).quality).ToList();
        Utility.Instance.CreateFrameDo(sortedsets.Count, 0.2f, index =>
        {
            var item = ResourceMgr.CreateUIPrefab(propItem, SpeaicalPropTrans);
            var propconfig = ConfigInfo.GetProp(sortedsets[index]);
            var face = item.GetComponent<Image>();
            face.sprite = propconfig.Icon;
            Utility.FindChild<Image>(item.transform, "quality").color = propconfig.GetQualityColor();

            item.SetActive(true);
            creates.Add(item);
            // false: drop tips are sent without the full-info flag that enemy tips use.
            AddEvent(face.gameObject, propconfig, false);
        });
    }

    /// <summary>
    /// Shows one icon per node that names a hallow; nodes with an empty hallowId are skipped, and a
    /// null or empty node collection shows nothing.
    /// </summary>
    private void CreateHallows()
    {
        if (config.HallowDepthNodeInfos == null)
        {
            return;
        }

        if (config.HallowDepthNodeInfos.Count == 0)
        {
            return;
        }

        List<HallowConfig> sets = new List<HallowConfig>();
        if (config.HallowDepthNodeInfos != null)
        {
            foreach (var item in config.HallowDepthNodeInfos)
            {
                var id = item.Value.hallowId;
                if (!string.IsNullOrEmpty(id))
                {
                    sets.Add(HallowConfig.GetConfig(id));
                }
            }
        }

        Utility.Instance.CreateFrameDo(sets.Count, 0.2f, index =>
        {
            var item = ResourceMgr.CreateUIPrefab(hallowItem, hallowTrans);
            var data = sets[index];
            var face = Utility.FindChild<Image>(item.transform, "Icon");
            face.sprite = data.GetProp().Icon;
            item.SetActive(true);
            creates.Add(item);
            AddEvent(face.gameObject, data.GetProp(), false);
        });
    }

    /// <summary>
    /// Gathers every character id that the map's soul items can drop, keeping the first occurrence
    /// of each, then orders them the same way as the enemy list.
    /// </summary>
    private void CreateSouls()
    {
        if (config.soulItem == null)
        {
            return;
        }

        if (config.soulItem.Count == 0)
        {
            return;
        }

        List<long> sets = new List<long>();

        for (int index = 0; index < config.soulItem.Count; index++)
        {
            var item = config.soulItem[index];
            var drops = ConfigInfo.Instance.GetCharacterDropData(item).drops;
            foreach (var v in drops)
            {
                if (!sets.Contains(v.charId))
                {
                    sets.Add(v.charId);
                }
            }
        }

        sets = sets
            .OrderByDescending(x => CharacterData.GetCharacter(x).battleInfo.Quality)
            .ThenByDescending(x => CharacterData.GetCharacter(x).ShowLevel)
            .ToList();


        Utility.Instance.CreateFrameDo(sets.Count, 0.2f, index =>
        {
            var item = ResourceMgr.CreateUIPrefab(characterItem, soulTrans);

            var data = CharacterData.GetCharacter(sets[index]);
            var face = item.GetComponent<Image>();
            face.sprite = data.GetFaceIcon();
            Utility.FindChild<Image>(item.transform, "camp").sprite = data.GetJobIcon();
            Utility.FindChild<Image>(item.transform, "quality").color = data.GetQualityColor();

            item.SetActive(true);
            creates.Add(item);
            AddEvent(face.gameObject, data, false);
        });
    }

    /// <summary>
    /// Gathers the distinct monster ids of all the map's monster groups into the sets field and
    /// orders them by quality, then by ShowLevel, both descending. Example: A (quality 3, level
    /// 10), B (quality 3, level 12) and C (quality 4, level 1) are shown as C, B, A.
    /// </summary>
    private void CreateEnemys()
    {
        sets.Clear();
        if (config.monster == null)
        {
            return;
        }

        if (config.monster.Count == 0)
        {
            return;
        }

        sets.Clear();
        for (int index = 0; index < config.monster.Count; index++)
        {
            var item = config.monster[index];
            var group = MonsterConfig.GetGroup(item);
            var monsters = group.MonsterDatas;
            foreach (var v in monsters)
            {
                if (!sets.Contains(v.monsterId))
                {
                    sets.Add(v.monsterId);
                }
            }
        }

        sets = sets.OrderByDescending(x => CharacterData.GetCharacter(x).battleInfo.Quality)
            .ThenByDescending(x => CharacterData.GetCharacter(x).ShowLevel).ToList();

        Utility.Instance.CreateFrameDo(sets.Count, 0.2f, index =>
        {
            var item = ResourceMgr.CreateUIPrefab(characterItem, bossTrans);

            var data = CharacterData.GetCharacter(sets[index]);
            var face = item.GetComponent<Image>();
            face.sprite = data.GetFaceIcon();
            Utility.FindChild<Image>(item.transform, "camp").sprite = data.GetJobIcon();
            Utility.FindChild<Image>(item.transform, "quality").color = data.GetQualityColor();

            item.SetActive(true);
            creates.Add(item);
            // true: enemy tips are the only ones sent with the full-info flag.
            AddEvent(face.gameObject, data, true);
        });

    }


    /// <summary>
    /// Assigns, rather than adds, the enter and exit handlers on the target's listener, so reusing
    /// a target replaces its old tip handlers. Both broadcasts carry the data, the pointer position
    /// and showallinfo.
    /// </summary>
    public void AddEvent(GameObject target, object data, bool showallinfo)
    {
        var listener = EventListener.Get(target);
        bool flag = PropTips.Instance;
        listener.onEnter = delegate (UnityEngine.EventSystems.PointerEventData eve)
        {
            FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data, eve.position, showallinfo);
        };
        listener.onExit = delegate (UnityEngine.EventSystems.PointerEventData eve)
        {
            FacadeMgr.BoardMessage(Commands.TipObjExit, this, data, eve.position, showallinfo);
        };
    }
    List<GameObject> creates = new List<GameObject>();

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        MapData();
        cg.DOFade(1, 0.2f);
        // Old finished callbacks are cleared first, so the fade-out callback added by Close is not
        // kept when the panel scales forward.
        tweenScaler.onFinished.Clear();
        tweenScaler.AddOnFinished(() =>
        {
            // Types config.des into MapContent over 2 seconds once the panel has scaled in.
            var path = MapContent.DOText(config.des, 2);
        });
        tweenScaler.PlayForward();
        MapName.text = config.ShowName;
    }

    /// <summary>
    /// Enemy ids from CreateEnemys; CreateSpeicalProps reads them through this.sets, not through
    /// its local HashSet.
    /// </summary>
    List<int> sets = new List<int>();
    public override void Close(params object[] parms)
    {

        tweenScaler.onFinished.Clear();
        tweenScaler.AddOnFinished(() =>
        {
            cg.DOFade(0, 0.2f).OnComplete(() => { base.Close(); });
        });
        tweenScaler.PlayReverse();
        // Sends TipObjExit for this screen as it closes, the same message the icons send when the
        // pointer leaves them.
        command.SendMessage(Commands.TipObjExit, this);

    }


}
