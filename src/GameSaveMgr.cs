/*
 * Persists game state with ES3. The whole FacadeMgr.gameData object is written under the key
 * "globalValue" to a named file in AppConst.savePath. Loading disposes the current game data,
 * replaces it with the loaded instance, re-registers its message handlers and rebuilds its derived
 * data. Volume settings and the EnterGame, init and map "Info" entries live in ES3's default file
 * instead. Manual, auto and finish saves differ in file naming, in which gameData flags they set
 * before writing, and in what happens afterwards.
 */
using System;
using System.IO;
using System.Linq;
using rv.Cp.Json;
using Shapes;
using UniRx.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Serializable = System.SerializableAttribute;

public class GameSaveMgr
{
    public const string EnterGame = "EnterGame";
    public const string sevolume = "sevolume";
    public const string bgmvolume = "bgmvolume";
    public const string soundvolume = "soundvolume";
    public const string cid = "CID";
    public const string player = "players";
    public const string hallows = "hallows";
    public const string movedmap = "movedMap";
    public const string overedMap = "mapStates";
    public const string lastMoveMap = "lastMapPos";
    public const string onfight = "onfight";
    public const string prop = "prop";
    public const string pid = "PID";

    /// <summary>
    /// Stores true under EnterGame, the flag FirstEnter reads back.
    /// </summary>
    public static void ReInitGameData()
    {
        ES3.Save(EnterGame, true);
    }

    /// <summary>
    /// Returns the stored flag, or false when it is absent; if reading it throws, false is written
    /// over it so later calls read it cleanly.
    /// </summary>
    public static bool FirstEnter()
    {
        try
        {
            return ES3.Load<bool>(EnterGame, false);
        }
        catch (Exception)
        {
            ES3.Save(EnterGame, false);
            return false;
        }
    }

    public static void SaveGame()
    {
        var playerData = FacadeMgr.gameData.GetPlayerData();
        // The file name is localized format 90128 filled with the player's name, job name, level
        // and DateTime.Now.
        var filename = string.Format(Localization.Get(90128), playerData.Name, GameTypes.GetJobName(playerData.battleInfo.job), playerData.battleInfo.level, DateTime.Now);
        if (FacadeMgr.gameData != null)
            FacadeMgr.gameData.LeaveRecordTime();
        SaveAllGameData(filename);
        SoundManager.Create2DAudio("SaveOk", false);
        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90129));
    }

    public static void SaveFinishGame()
    {
        var playerData = FacadeMgr.gameData.GetPlayerData();
        var filename = string.Format(Localization.Get(90128), playerData.Name, GameTypes.GetJobName(playerData.battleInfo.job), playerData.battleInfo.level, DateTime.Now);
        if (FacadeMgr.gameData != null)
        {
            FacadeMgr.gameData.LeaveRecordTime();
        }
        
        // These flags are set before the ES3.Save call so the finished save file carries them, and
        // OverGameTime grows by one per finished save.
        FacadeMgr.gameData.isOverGame = true;
        FacadeMgr.gameData.wantOverInit = true;
        FacadeMgr.gameData.OverGameTime++;
        var filepath = Path.Combine(AppConst.savePath, filename);
        // Writes directly instead of through SaveAllGameData, so init and aisTrail are left as
        // they were.
        ES3.Save("globalValue", FacadeMgr.gameData, filepath);
        SoundManager.Create2DAudio("SaveOk", false);
        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90129));
        FacadeMgr.sceneMgr.LoadSceneAsync("Login", LoadSceneMode.Single);
        // Disposal comes last, after the file is written and the Login scene load has been
        // requested.
        FacadeMgr.gameData.Dispose();
    }

    static void SaveAllGameData(string filename)
    {
        // init and the trial flag are set just before serializing so a loaded save restores them.
        FacadeMgr.gameData.init = true;
        string myPath = Path.Combine(AppConst.savePath, filename);
        FacadeMgr.gameData.aisTrail = FacadeMgr.Instance.isTrail;
        ES3.Save("globalValue", FacadeMgr.gameData, myPath);
    }

    public static void LoadAllGameData(string filename)
    {
        // The old instance is disposed before being replaced, and the null check covers the first
        // load when none exists yet.
        FacadeMgr.gameData?.Dispose();
        string path = Path.Combine(AppConst.savePath, filename);
        FacadeMgr.gameData = ES3.Load<GameDataMgr>("globalValue", path);
        foreach (var VARIABLE in FacadeMgr.gameData.mapCharacterInfos)
        {
            Debug.Log(VARIABLE.Key);
        }

        // The loaded object is a new instance, so its handlers must be registered again. The reset
        // calls then rebuild config-derived character, base point and god data on top of the saved
        // values.
        FacadeMgr.AddMessage(Commands.ItemClick, FacadeMgr.gameData,
            new DoSomething(FacadeMgr.gameData.OnItemChanged));
        FacadeMgr.AddMessage(Commands.开启新的地图, FacadeMgr.gameData, new DoSomething(FacadeMgr.gameData.OnNewMapFind));
        FacadeMgr.gameData.ResetCharacterDataByConfig();
        FacadeMgr.gameData.InitAllBasePointByBehaviours();
        FacadeMgr.gameData.ResetGodData();
    }

    public static string LoadLoadScene()
    {
        return FacadeMgr.gameData.currentLevel;
    }

    public static void AutoSaveGame()
    {
        FacadeMgr.gameData.init = true;
        var playerData = FacadeMgr.gameData.GetPlayerData();
        string name = String.Format(Localization.Get(90130), playerData.Cid, playerData.Name);
        // Only the part before the first '_' is kept. Every file in the save folder whose name
        // contains it is deleted before the new one is written, e.g. a formatted name "A_B"
        // removes any file containing "A".
        string filename = name.Split('_')[0];
        var dir = new DirectoryInfo(AppConst.savePath);
        foreach (FileInfo fi in dir.GetFiles())
        {
            if (fi.Name.Contains(filename))
            {
                fi.Delete();
            }
        }

        SaveAllGameData(name);
    }

    public static void SaveVolume()
    {
        ES3.Save(sevolume, FacadeMgr.gameData.SEAudio);
        ES3.Save(bgmvolume, FacadeMgr.gameData.BGMAudio);
        ES3.Save(soundvolume, FacadeMgr.gameData.SoundAudio);
    }

    /// <summary>
    /// If any of the three loads throws, all three volumes drop to 1 and are written back, which
    /// also overwrites any that had loaded.
    /// </summary>
    public static void LoadVolume()
    {
        try
        {
            FacadeMgr.gameData.SEAudio = ES3.Load<float>(sevolume);
            FacadeMgr.gameData.BGMAudio = ES3.Load<float>(bgmvolume);
            FacadeMgr.gameData.SoundAudio = ES3.Load<float>(soundvolume);
        }
        catch (Exception)
        {
            FacadeMgr.gameData.SEAudio = 1;
            FacadeMgr.gameData.BGMAudio = 1;
            FacadeMgr.gameData.SoundAudio = 1;
            SaveVolume();
        }
    }

    /// <summary>
    /// Reads the key mapId + "Info". On failure it logs, returns false and hands back an empty
    /// DepthSaveData whose lists are null.
    /// </summary>
    public static bool LoadMapSaveData(string mapId, out DepthSaveData data)
    {
        try
        {
            string defaultname = mapId + "Info";
            data = ES3.Load<DepthSaveData>(defaultname);
            return true;
        }
        catch (Exception e)
        {
            Debug.Log(Localization.Get(90566) + e);
            data = new DepthSaveData();
            return false;
        }
    }

    /// <summary>
    /// Any exception from loading "init" yields false.
    /// </summary>
    public static bool GetInitFlag()
    {
        try
        {
            return ES3.Load<bool>("init");
        }
        catch
        {
            return false;
        }
    }
}
