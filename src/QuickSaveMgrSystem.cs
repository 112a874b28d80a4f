/*
 * Lists the save files in AppConst.savePath as SaveItem rows and lets the player load or delete
 * one. The selection is shared with the main save screen: the static fileInfo property reads and
 * writes SaveMgrSystem.fileInfo, and OnAwake puts a new ReactiveProperty there. Open rebuilds the
 * rows. Clicking a row sets selectSave and fileInfo, which enables both buttons through the
 * selectSave subscription. Close clears both. Loading either restarts at character creation with
 * some values carried over, or opens the scene stored in the save.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuickSaveMgrSystem : MUIBase
{
    List<GameObject> texts = new List<GameObject>();
    [SerializeField]
    private Button loginSave;
    [SerializeField]
    private Button deleteSave;
    [SerializeField]
    private Transform layout;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private GameObject saveItem;

    ReactiveProperty<GameObject> selectSave;
    /// <summary>
    /// Assigning through this property replaces SaveMgrSystem's static field as well.
    /// </summary>
    public static ReactiveProperty<FileInfo> fileInfo { get => SaveMgrSystem.fileInfo; set => SaveMgrSystem.fileInfo = value; }
    public override void OnAwake()
    {
        base.OnAwake();
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        //登录当前存档
        loginSave.onClick.AddListener(() =>
        {
            LoginSaveFucn();
        });

        deleteSave.onClick.AddListener(() =>
        {
            DeleteSaveFuc();
        });

        // Starts at null, and the subscription runs at once with that value, so both buttons begin
        // disabled until a row is clicked.
        selectSave = new ReactiveProperty<GameObject>(null);
        selectSave.Subscribe(value =>
        {
            loginSave.interactable = value != null;
            deleteSave.interactable = value != null;

        }).AddTo(this);
        fileInfo = new ReactiveProperty<FileInfo>();
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        LoadAllSaveFiles();
    }

    private void DeleteSaveFuc()
    {
        // The name in the prompt is built when the alert is shown, cut at the first dot
        // ("slot1.es3" gives "slot1"). The callback deletes the file, rebuilds the rows, then
        // clears the selection so the buttons disable again.
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
        {
            File.Delete(fileInfo.Value.FullName);
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90363));
            LoadAllSaveFiles();
            selectSave.Value = null;
            fileInfo.Value = null;

        }, null, Localization.Get(200061), string.Format(Localization.Get(90365), fileInfo.Value.Name.Remove(fileInfo.Value.Name.IndexOf("."))), Localization.Get(90366), Localization.Get(200297));
    }

    private void LoginSaveFucn()
    {
        // LoadSaveData fills FacadeMgr.gameData from the selected save, and soul starts from its
        // skillPoint.
        MonoSingleton<FacadeMgr>.Instance.LoadSaveData();
        long soul = 0;
        if (FacadeMgr.gameData != null)
        {
            soul = FacadeMgr.gameData.skillPoint.Value;
        }
        
        // A save marked wantOverInit is reset to fresh game data. Finish flag, finish time,
        // inheritSoul and equipment are read first because the old object is disposed. The map is
        // then forced to MessageEnum.梅特拉蒂 and the character creator scene is loaded.
        if (FacadeMgr.gameData.wantOverInit)
        {
           
          
            bool isfinsh = FacadeMgr.gameData.isOverGame;
            int time = FacadeMgr.gameData.OverGameTime;
            bool inheritSoul = FacadeMgr.gameData.inheritSoul;
            if (FacadeMgr.gameData.godBattleData != null)
                soul += FacadeMgr.gameData.godBattleData.GetAllSP();

            //记得装备
            var equips = new Dictionary<long, EquipData>();
            // Copies the props into a separate dictionary so they outlive the Dispose below and
            // become the new data's caches.
            foreach (var item in FacadeMgr.gameData.props)
            {
               equips.Add(item.Key, item.Value);
            }


            FacadeMgr.gameData?.Dispose();
            MonoSingleton<FacadeMgr>.Instance.LoadGameData();


            FacadeMgr.gameData.caches = equips;
            FacadeMgr.gameData.currentMapRootName.Value = MessageEnum.梅特拉蒂.ToString();
            FacadeMgr.gameData.orignalMapName = MessageEnum.梅特拉蒂.ToString();
            FacadeMgr.gameData.OverGameTime = time;
            FacadeMgr.gameData.isOverGame = isfinsh;
            FacadeMgr.gameData.wantOverInit = false;
            FacadeMgr.sceneMgr.LoadSceneAsync("CharacterCreator", LoadSceneMode.Single,1f);
            // Example: skillPoint 100 plus god battle SP 40 gives 140, kept only when inheritSoul
            // is true; otherwise the fresh data keeps its own value.
            if(inheritSoul)
                FacadeMgr.gameData.skillPoint.Value = soul;
        }
        else
        {
            // Without wantOverInit the save continues in the scene named by
            // GameSaveMgr.LoadLoadScene.
            MonoSingleton<SceneMgr>.Instance.LoadSceneAsync(GameSaveMgr.LoadLoadScene(), UnityEngine.SceneManagement.LoadSceneMode.Single, 3f);
        }
       

          

           
       
    }

    private void LoadAllSaveFiles()
    {
        Utility.ResetCache(texts);
        var path = AppConst.savePath;
        DirectoryInfo root = new DirectoryInfo(path);
        FileInfo[] files = root.GetFiles();
        List<FileInfo> tempFile = new List<FileInfo>();
        // Autosaves come first, then manual saves, each sorted newest creation time first. For
        // example, autosaves from two and five minutes ago precede a manual save from one minute
        // ago.
        tempFile.AddRange(files.ToList().Where(x => x.Name.Contains("autosave")).OrderByDescending(x => x.CreationTimeUtc.Ticks));
        tempFile.AddRange(files.ToList().Where(x => !x.Name.Contains("autosave")).OrderByDescending(x => x.CreationTimeUtc.Ticks));
        files = tempFile.ToArray();
        for (int i = 0; i < files.Length; i++)
        {
            FileInfo file = files[i];
            GameObject temp = ResourceMgr.CreateUIPrefab(saveItem, layout, false);
            temp.GetComponent<SaveItem>().SetSaveHitstory(file.Name);

            texts.Add(temp);
            // file and temp are declared inside the loop, so each click handler keeps its own row.
            // AddTo(temp) ends the subscription when the row is destroyed.
            temp.GetComponent<Button>().OnPointerClickAsObservable().Subscribe(value =>
            {
                selectSave.Value = temp;
                fileInfo.Value = file;
                Utility.CreateSelecting(temp.transform, "selecting");
            }).AddTo(temp);
            Debug.Log(file.FullName);

        }
    }


    /// <summary>
    /// Clearing here leaves both buttons disabled on the next open.
    /// </summary>
    public override void Close(params object[] parms)
    {
        base.Close(parms);
        selectSave.Value = null;
        fileInfo.Value = null;
    }
}
