/*
 * Manages the world map: it indexes the map and city points by name, restores their open and
 * finished state from the saved game data, and moves to whichever map the game data marks as
 * current. Other objects reach it through the singleton. They send the 开启新的地图, 地图刷新 and 移动至起始位置
 * commands, which it registers in Initialize and removes in Dispose. The two serialized lists are
 * filled in the editor by the context-menu scans. At start they are copied into the name-keyed
 * dictionaries, and the rest of the code looks points up in those dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;
using BT;
public class MapManager : MonoSingleton<MapManager>
{
    /// <summary>
    /// Serialized list of every map point, filled by SeekAllRoots or SeekNeibour. Initialize copies
    /// it into allMaps by mapName.
    /// </summary>
    public List<MapRootPoint> AllMaps = new List<MapRootPoint>();
    /// <summary>
    /// City points only. SeekAllRoots also adds them to AllMaps, so each city is reachable through
    /// both dictionaries.
    /// </summary>
    public List<MapRootPoint> AllCitys = new List<MapRootPoint>();
    public MapRootPoint startCity;

    /// <summary>
    /// Filled once in Initialize. Dictionary.Add throws on a repeated mapName, so map names must be
    /// unique.
    /// </summary>
    public Dictionary<string, MapRootPoint> allMaps = new Dictionary<string, MapRootPoint>();
    public Dictionary<string, MapRootPoint> allCities = new Dictionary<string, MapRootPoint>();
    public override void Dispose()
    {
        base.Dispose();
        startCity = null;
        AllCitys.Clear();
        AllMaps.Clear();
        FacadeMgr.RemoveMessage(Commands.开启新的地图, this);
        FacadeMgr.RemoveMessage(Commands.地图刷新, this);
        FacadeMgr.RemoveMessage(Commands.移动至起始位置, this);
    }
    /// <summary>
    /// A point counts as open when the saved movedMapsCahce holds its object name. A null point
    /// returns false rather than throwing.
    /// </summary>
    public static bool ContainsOpenMap(MapRootPoint point)
    {
        return point != null && FacadeMgr.gameData.movedMapsCahce.Contains(point.name);
    }

    protected override void Initialize()
    {
        FacadeMgr.AddMessage(Commands.开启新的地图, this, new DoSomething(OnOpenMap));
        FacadeMgr.AddMessage(Commands.地图刷新, this, new DoSomething(OnReInMap));
        FacadeMgr.AddMessage(Commands.移动至起始位置, this, new DoSomething(OnMoveStart));

        // Null entries left in the serialized lists are skipped so that a removed scene object
        // does not break start-up.
        AllMaps.ForEach(v =>
        {
            if (v != null)
            {
                allMaps.Add(v.mapName, v);
            }
        });
        AllCitys.ForEach(v =>
        {
            if (v != null)
            {
                allCities.Add(v.mapName, v);
            }
        });
        // The dictionaries must already be filled here, because the callback looks the name up in
        // allMaps. An unknown name throws KeyNotFoundException. A null value is ignored.
        FacadeMgr.gameData.currentMapRootName.Subscribe(Value =>
        {
            if (Value != null)
            {
                Debug.Log(Value);
                MoveToMap(allMaps[Value]);
            }
        }).AddTo(this);
        Debug.Log(FacadeMgr.gameData.movedMapsCahce.Count);
        // Restores saved progress. Setting isOpen shows the point and broadcasts 开启新的地图. Setting
        // isOver makes MapRootPoint start opening that point's neighbours. Each saved name must
        // exist in allMaps.
        foreach (var item in FacadeMgr.gameData.movedMapsCahce)
        {
            var map = GetMap(item);
            map.isOpen.Value = true;
            map.ShowPoint();
        }
        foreach (var item in FacadeMgr.gameData.overedMapsCaches)
        {
            var map = GetMap(item);
            map.isOver.Value = true;
        }
        // The fallback instance never runs Awake, so its isOpen stays null. OnMoveStart guards
        // against exactly that case.
        if (startCity == null)
        {
            startCity = new MapRootPoint();
        }
        FacadeMgr.uiMgr.OpenUI(SystemType.Charpter);
    }

    private void OnOpenMap(object[] parms)
    {
        (parms[0] as MapRootPoint).isOpen.Value = true;
    }

    private void OnReInMap(object[] parms)
    {

    }

    private void OnMoveStart(object[] parms)
    {
        // A startCity whose isOpen was never created is left alone instead of throwing.
        if (startCity.isOpen != null)
        {
            startCity.isOpen.Value = true;
        }
    }
    /// <summary>
    /// Throws KeyNotFoundException for a name that is not in allMaps. It never returns null for a
    /// missing key.
    /// </summary>
    public MapRootPoint GetMap(string name)
    {
        var map = allMaps[name];
        return map;
    }
    public MapRootPoint GetCurrentMap()
    {
        var map = allMaps[FacadeMgr.gameData.currentMapRootName.Value];
        return map;
    }
    /// <summary>
    /// Does not move anything itself. It broadcasts Commands.MoveToMap with the point, and
    /// listeners elsewhere do the move.
    /// </summary>
    public void MoveToMap(MapRootPoint Mrp)
    {
        Debug.Log(Mrp.mapName);
        FacadeMgr.BoardMessage(Commands.MoveToMap, this, Mrp);
    }

    [ContextMenu("MapSeek")]
    public void SeekNeibour()
    {
        // Editor tool that rebuilds AllMaps from every MapRootPoint under this object at any
        // depth. Each one's mapName is set to its object name and its old neighbours are cleared.
        // Neighbour search runs only after all points are collected.
        AllMaps.Clear();
        transform.GetComponentsInChildren<MapRootPoint>().ToList().ForEach(v =>
        {
            v.mapName = v.name;
            v.ClearNeibour();
            AllMaps.Add(v);
        });
        foreach (var map in AllMaps)
        {
            map.FindNeibourhoud();
        }
    }
    [ContextMenu("SeekAllRoots")]
    public void SeekAllRoots()
    {
        AllMaps.Clear();
        AllCitys.Clear();
        // Only the direct children are scanned here, not deeper descendants.
        foreach (Transform transform in MonoSingleton<MapManager>.Instance.transform)
        {
            var mapPoint = transform.GetComponent<MapRootPoint>();
            if (mapPoint != null)
            {
                AllMaps.Add(mapPoint);
            }
        }
        // This needs a child named "Peaces". Its direct children that carry a MapRootPoint are
        // treated as cities and also added to AllMaps.
        foreach (Transform transform in MonoSingleton<MapManager>.Instance.transform.Find("Peaces"))
        {
            var mapPoint = transform.GetComponent<MapRootPoint>();
            if (mapPoint != null)
            {
                AllCitys.Add(mapPoint);
                AllMaps.Add(mapPoint);
            }
        }
    }

    void Update()
    {
        // Debug shortcut, active only while the GM flag is set. Pressing M tries to open every map
        // and city. TryOpen still applies each point's config checks, so points that are blocked
        // there stay closed.
        if (MonoSingleton<FacadeMgr>.Instance.GM)
        {
            if (InputManager.GetKeyDown(KeyCode.M))
            {
                foreach (var item in allMaps)
                {
                    if (item.Value != null)
                    {
                        item.Value.TryOpen(item.Value);
                    }
                }
                foreach (var item in allCities)
                {
                    if (item.Value != null)
                    {
                        item.Value.TryOpen(item.Value);
                    }
                }
            }
        }
    }

}
