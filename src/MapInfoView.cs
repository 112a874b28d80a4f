/*
 * When a new map opens, builds a marker for its MapRootPoint that follows the point on screen,
 * fades in and types out the map name. Clicking the marker selects that map, and double-clicking
 * also opens the chapter content system. A single static selecting marker is shared by all markers
 * and moved under the last selected one.
 */
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapInfoView : MonoBehaviour
{
    static GameObject enterButton;
    public static GameObject selecting;
    private void Awake()
    {
        FacadeMgr.AddMessage(Commands.开启新的地图, this, OnOpen);
    }

    private void OnOpen(object[] parms)
    {
        var rpm = parms[0] as MapRootPoint;
        var map = ResourceMgr.CreateUIPrefab("MapSystem/MapRootInfo", transform);
        // Every frame the marker moves to the point's screen position through Camera.main. The
        // subscription lasts as long as this view, not the marker.
        Observable.EveryUpdate().Subscribe(x =>
        {
            map.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, rpm.transform.position);
        }).AddTo(this);
        map.GetComponentsInChildren<Image>().ToList().ForEach(x =>
        {
            x.DOFade(0, 0);
            x.DOFade(1, 1);
        });
        map.GetComponentsInChildren<Text>().ToList().ForEach(x =>
        {
            x.DOText(ConfigInfo.GetMapConfig(rpm.mapName).ShowName, 1);
        });
        // Black for an unplayable map is applied after green, so black wins when both conditions
        // hold.
        rpm.isOver.Subscribe(x =>
        {
            if (x)
            {
                map.GetComponent<Image>().color = Color.green;
            }
            if (!ConfigInfo.GetMapConfig(rpm.mapName).canPlay)
            {
                map.GetComponent<Image>().color = Color.black;
            }

        }).AddTo(map);
        var b = map.AddComponent<EventListener>();
        b.onClick = (eve) =>
        {
            PointMap(rpm, map);
        };
        b.onDoubleClick = (eve) =>
        {
            PointMap(rpm, map);
            FacadeMgr.uiMgr.OpenUI(SystemType.ChapterContentSystem);
        };
        var icon = Utility.FindChild<Image>(map.transform, "Icon");
        var mapconfig = ConfigInfo.GetMapConfig(rpm.mapName);
        icon.sprite = ResourceMgr.LoadSprite("Sprites/MapIcons/" + mapconfig.mapFuncType);
        FacadeMgr.BoardMessage(Commands.QuestUp, this, transform);
    }

    static void PointMap(MapRootPoint rpm, GameObject map)
    {
        // Setting the current map name comes first, then the chapter system, if it exists, is told
        // which map is selected.
        FacadeMgr.gameData.currentMapRootName.Value = rpm.mapName;
        var charpter = FacadeMgr.uiMgr.GetUI<ChapterSystem>(SystemType.Charpter);
        if (charpter != null)
        {
            charpter.SetSelect(rpm.mapName);
        }
        // The selection marker is created on first use and then reparented and centred under each
        // clicked marker.
        if (selecting == null)
        {
            selecting = ResourceMgr.CreateUIPrefab("mapSelecting", map.transform);
        }
        selecting.transform.SetParent(map.transform, false);
        selecting.transform.localPosition = Vector3.zero;
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.开启新的地图, this);
    }
}
