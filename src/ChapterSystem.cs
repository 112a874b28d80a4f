/*
 * Shows a window that lists chapter entries keyed by map name. On awake it finds the container and
 * starts a coroutine. The coroutine merges finished maps into the moved-map cache, creates one
 * entry per cached name with one frame between each, and then selects the entry for
 * currentMapRootName. The 开启新的地图 message adds entries at runtime and skips names already listed.
 * Open and Close send ShowMapSelect and HideMapSelect around the base behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChapterSystem : MUIBase
{
    /// <summary>
    /// Keys are GameObject names, which CreateChapter sets to the map name.
    /// </summary>
    public Dictionary<string, ChapterItem> items = new Dictionary<string, ChapterItem>();
    public Transform MapRoot;
    public Button enterBtn;
    public override void OnAwake()
    {
        base.OnAwake();
        MapRoot = Utility.FindChild<Transform>(this.transform, "Maps");
        StartCoroutine(waitCreate());
        Utility.FindChild<Button>(this.transform, "Close").onClick.AddListener(() =>
        {
            Close();
        });
        enterBtn = Utility.FindChild<Button>(this.transform, "Enter");
        enterBtn.onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.ChapterContentSystem);
        });
        // The handler expects parms[0] to be a MapRootPoint.
        command.AddMessage(Commands.开启新的地图, this, OnOpenMap);
    }
    void OnMoveMap(params object[] parms)
    {
        MapRootPoint mrp = parms[0] as MapRootPoint;
        items[mrp.mapName].SelectItem();
    }
    void OnOpenMap(params object[] parms)
    {
        // The entry is built first and destroyed if its name already exists, so repeated messages
        // for one map leave a single entry.
        ChapterItem item = ChapterItem.CreateChapter((parms[0] as MapRootPoint).mapName);
        if (!items.ContainsKey(item.name))
        {
            items.Add(item.name, item);
            item.transform.SetParent(MapRoot, false);
        }
        else
        {
            Destroy(item.gameObject);
        }
    }
    public override void Close(params object[] parms)
    {
        base.Close(parms);
        command.SendMessage(Commands.HideMapSelect, this);
    }
    public override void Open(params object[] parms)
    {
        // This message is sent before base.Open, whereas Close sends its message after base.Close.
        command.SendMessage(Commands.ShowMapSelect, this);
        base.Open(parms);
    }
    IEnumerator waitCreate()
    {
        // Each finished map is appended unless it is already present. For example, moved [A] and
        // overed [A,B] become [A,B], so the loop below covers both lists.
        foreach (var item in FacadeMgr.gameData.overedMapsCaches)
        {
            if (!FacadeMgr.gameData.movedMapsCahce.Contains(item))
                FacadeMgr.gameData.movedMapsCahce.Add(item);
        }
        for (int i = 0; i < FacadeMgr.gameData.movedMapsCahce.Count; i++)
        {
            string map = FacadeMgr.gameData.movedMapsCahce[i];
            // Waiting for the end of frame before each creation spreads instantiation over several
            // frames. The list count is re-read on each pass.
            yield return new WaitForEndOfFrame();
            ChapterItem item = ChapterItem.CreateChapter(map);
            items.Add(item.name, item);
            item.transform.SetParent(MapRoot, false);
        }
        // This runs only after every entry exists. Selecting the current map highlights it and
        // writes the same name back.
        if (items.ContainsKey(FacadeMgr.gameData.currentMapRootName.Value))
        {
            items[FacadeMgr.gameData.currentMapRootName.Value].SelectItem();
        }
    }
    /// <summary>
    /// This only highlights the entry and leaves currentMapRootName untouched. Unknown names are
    /// ignored.
    /// </summary>
    public void SetSelect(string mapName)
    {
        if (items.ContainsKey(mapName))
        {
            items[mapName].SetSelect();
        }
    }
}
