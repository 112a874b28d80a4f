/*
 * A single node on the world map. It holds its name, its neighbour list and two reactive flags:
 * isOpen (the player can reach it) and isOver (it is finished). When a point is opened, its marker
 * sphere is shown and 开启新的地图 is broadcast. When a point is finished, each neighbour not yet saved
 * as open is offered to TryOpen on a staggered timer. TryOpen in turn checks that neighbour's
 * MapConfig. The editor tools build the neighbour list with physics sphere overlaps and draw it as
 * gizmo lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class MapRootPoint : MonoBehaviour
{
    public string mapName;
    public bool isCity;
    /// <summary>
    /// Created in Awake. Any code that reads it before Awake runs, or on an instance made with new,
    /// finds null.
    /// </summary>
    public ReactiveProperty<bool> isOpen;
    public MeshRenderer point;
    /// <summary>
    /// Filled by FindNeibourhoud. Only points whose passed flag matches this one's are added.
    /// </summary>
    public List<MapRootPoint> nears;
    public Sprite CityIcon;
    public GameObject view;
    public bool passed;
    public ReactiveProperty<bool> isOver;

    private MapConfig mapConfig;


    [ContextMenu("Try")]
    public void TestNear()
    {
        // Editor test that repeats the isOver reaction by hand, but spaces the neighbours 2
        // seconds apart: 0.5 s, 2.5 s, 4.5 s and so on.
        isOver.Value = true;
        var currentGridMapRoot = MonoSingleton<MapManager>.Instance.GetCurrentMap();
        float Timer = 0.5f;
        foreach (var npos in nears)
        {
            if (!MapManager.ContainsOpenMap(npos))
            {
                Observable.Timer(TimeSpan.FromSeconds(Timer)).Subscribe(_ =>
                {
                    TryOpen(npos);
                }).AddTo(this);
                Timer += 2f;
            }
        }
        FacadeMgr.BoardMessage(Commands.开启新的地图, this, this);
    }

    private void Awake()
    {
        // mapName is forced to the object name, so the saved caches, ConfigInfo and the MapManager
        // dictionaries all key on the scene object name.
        mapName = this.name;
        point = transform.FindChild<MeshRenderer>("Sphere");
        isOpen = new ReactiveProperty<bool>().AddTo(this);
        // The subscription shows or hides the marker renderer to match the flag. Each change to
        // true also scales the marker up and broadcasts 开启新的地图.
        isOpen.Subscribe(Value =>
        {
            point.enabled = Value;
            if (isOpen.Value)
            {
                ShowPoint();
                FacadeMgr.BoardMessage(Commands.开启新的地图, this, this);
            }
        }).AddTo(this);

        isOpen.Value = false;

        isOver = new ReactiveProperty<bool>(false).AddTo(this);

        mapConfig = ConfigInfo.GetMapConfig(mapName);

        // Only the change to true matters. Unopened neighbours are queued at 0.5 s, 1.0 s, 1.5 s
        // and so on; for example, three closed neighbours open at 0.5, 1.0 and 1.5 seconds. The
        // timers are tied to this object, so they stop if it is destroyed.
        isOver.Subscribe(Value =>
        {
            if (!Value)
            {
                return;
            }
            var currentGridMapRoot = MonoSingleton<MapManager>.Instance.GetCurrentMap();
            float Timer = 0.5f;
            foreach (var npos in nears)
            {
                if (!MapManager.ContainsOpenMap(npos))
                {
                    Observable.Timer(TimeSpan.FromSeconds(Timer)).Subscribe(_ =>
                    {
                        TryOpen(npos);
                    }).AddTo(this);
                    Timer += 0.5f;
                }
            }
            if (!isOpen.Value)
            {
                FacadeMgr.BoardMessage(Commands.开启新的地图, this, this);
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Checks the config of the point passed in, not this one. The point opens only if its
    /// openCondition is empty or passes, and its config has both Opened and canPlay set. Failing
    /// any check returns silently.
    /// </summary>
    public void TryOpen(MapRootPoint mrp)
    {
        if (mrp == null)
        {
            return;
        }
        MapConfig mapConfig = ConfigInfo.GetMapConfig(mrp.mapName);
        if (!string.IsNullOrEmpty(mapConfig.openCondition) && ConditionMgr.CheckCondition(mapConfig.openCondition) == false)
        {
            return;
        }
        if (mapConfig.Opened == false)
        {
            return;
        }
        if (mapConfig.canPlay == false)
        {
            return;
        }
        mrp.isOpen.Value = true;
    }
    void OnDrawGizmos()
    {
        if (!isCity)
        {
            Gizmos.DrawIcon(transform.position, "check_checked");
        }
        else
        {
            Gizmos.DrawIcon(transform.position, "4");
        }
        if (nears != null)
        {
            foreach (var item in nears)
            {
                if (item != null)
                {
                    Gizmos.DrawLine(transform.position, item.transform.position);
                }
            }
        }
    }
    public void ClearNeibour()
    {
        if (nears != null)
        {
            nears.Clear();
        }
    }
    [ContextMenu("FindNeibourhoud")]
    public void FindNeibourhoud()
    {
        nears.Clear();
        // Overlap radii grow from 0 to 120 in steps of 10, which is 13 queries. Points are added
        // the first time they appear, so nears ends up roughly ordered from nearest to farthest,
        // up to 120 units.
        for (int i = 0; i <= 120; i += 10)
        {
            var caches = Physics.OverlapSphere(transform.position, i);
            foreach (var point in caches)
            {
                // The collider belongs to a child such as the marker sphere. The MapRootPoint is
                // therefore looked up on the collider's parent.
                var parent = point.transform.parent;
                if (parent != null)
                {
                    var currentMapPoint = parent.GetComponent<MapRootPoint>();
                    if (currentMapPoint && currentMapPoint != this && currentMapPoint.passed == this.passed)
                    {
                        if (!nears.Contains(currentMapPoint))
                        {
                            nears.Add(currentMapPoint);
                            Debug.Log(parent.gameObject.name);
                        }
                    }
                }
            }
        }
        if (nears.Count == 0)
        {
            Debug.LogError(mapName + Localization.Get(90579));
        }
    }

    /// <summary>
    /// Enables the marker and sets it to ten times unit scale, whatever its scale was before.
    /// </summary>
    public void ShowPoint()
    {
        point.enabled = true;
        point.gameObject.transform.localScale = Vector3.one * 10;
    }
}
