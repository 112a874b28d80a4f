/*
 * Lists save files and loads one straight into the InGameTestProcessing scene, optionally reset to
 * a chosen map and depth. LoadSave, run from the component's context menu, must fill saves before
 * Do runs, since pickSave indexes that array. Do replaces FacadeMgr.gameData with the GameDataMgr
 * loaded from the picked file. Depending on the flags, it either uses that data unchanged or first
 * clears the named map's state. In every case it then registers the item-click handler,
 * initialises base points and loads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
public class TestMapEditor : MonoBehaviour
{
    public string[] saves;
    public int pickSave;
    public string MapName;
    public int testDepth;
    public int startStima;
    public bool useSave;
    public bool DirUseSave;
    [ContextMenu("TestLoad")]
    public void LoadSave()
    {
        FileInfo[] filesInfo = new DirectoryInfo(AppConst.savePath).GetFiles();
        List<FileInfo> fs = new List<FileInfo>();
        // Autosaves come first, newest first by creation time, then all other files newest first;
        // e.g. autosave2, autosave1, slotB, slotA.
        fs.AddRange(filesInfo.ToList().Where(x => x.Name.Contains("autosave")).OrderByDescending(x => x.CreationTimeUtc.Ticks));
        fs.AddRange(filesInfo.ToList().Where(x=>! x.Name.Contains("autosave")).OrderByDescending(x => x.CreationTimeUtc.Ticks));
        filesInfo = fs.ToArray();
        saves = filesInfo.Select(x => x.FullName).ToArray();
    }
    public void OnGUI()
    {
        if (GUILayout.Button("Do"))
        {
            Do();
        }
    }
    void Do()
    {
        // The previous data is disposed before it is replaced; the ?. covers the case where none
        // was loaded yet.
        FacadeMgr.gameData?.Dispose();
        FacadeMgr.gameData = ES3.Load<GameDataMgr>("globalValue",saves[pickSave]);
        // DirUseSave takes priority over useSave and never sets currentMapRootName, so that value
        // stays as saved.
        if (DirUseSave)
        {
            FacadeMgr.AddMessage(Commands.ItemClick, FacadeMgr.gameData, FacadeMgr.gameData.OnItemChanged);
            FacadeMgr.gameData.InitAllBasePointByBehaviours();
            
            FacadeMgr.sceneMgr.LoadSceneAsync("InGameTestProcessing");
            return;
        }
        if (!useSave)
        {
            //这里对GameDataMgr进行的复写是因为切换场景的时候游戏会为了省内存咔咔销毁异界地图预制体和场景里用过的所有东西
            FacadeMgr.gameData.stima.Value = startStima;
            // Stored state for MapName is dropped from both map dictionaries, then a fresh
            // MapSaveData at testDepth is added in its place.
            if (FacadeMgr.gameData.mapsSave.ContainsKey(MapName))
                FacadeMgr.gameData.mapsSave.Remove(MapName);
            if (FacadeMgr.gameData.hallowMapSaves.ContainsKey(MapName))
                FacadeMgr.gameData.hallowMapSaves.Remove(MapName);
            FacadeMgr.gameData.CurrentDepth = testDepth;
            MapSaveData msd = new MapSaveData();
            msd.currentDepth = testDepth;
            FacadeMgr.gameData.mapsSave.Add(MapName,msd);
            if (FacadeMgr.gameData.finishCaches != null)
            {
                // Matching keys are collected first and removed afterwards, because removing from
                // a dictionary while enumerating it throws.
                List<FinishInfo> fsi = new List<FinishInfo>();
                foreach (var item in FacadeMgr.gameData.finishCaches)
                {
                    if (item.Key.mapName.Equals(MapName))
                    {
                        fsi.Add(item.Key);
                    }
                    
                }

                foreach (var item in fsi)
                {
                    FacadeMgr.gameData.finishCaches.Remove(item);
                }
            }
            FacadeMgr.gameData.events?.Clear();
        }

        // Reached both with and without useSave; the map name is set after the data is prepared
        // and before the scene load starts.
        FacadeMgr.AddMessage(Commands.ItemClick, FacadeMgr.gameData, FacadeMgr.gameData.OnItemChanged);
        FacadeMgr.gameData.InitAllBasePointByBehaviours();
        FacadeMgr.gameData.currentMapRootName.Value = MapName;
        FacadeMgr.sceneMgr.LoadSceneAsync("InGameTestProcessing");
    }
}
