/*
 * Lists the manual save files in AppConst.savePath as selectable items and lets the player write a
 * finished-game save, replacing the selected file when one is picked. Clicking an item stores it
 * in selectSave and the static fileInfo, which the create confirmation then reads; closing the
 * window or calling ResetSelect clears both. The delete button here returns to the Login scene
 * instead of deleting a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class CreateFinishSave : MUIBase
{
    [SerializeField]
    private Button createSave;
    
    
    [SerializeField]
    private Button deleteSave;

    [SerializeField]
    private Transform layout;

    [SerializeField]
    private Button closeBtn;

    [SerializeField]
    private GameObject saveItem;

    /// <summary>
    /// The selected item; the subscription in OnAwake makes deleteSave interactable only while this
    /// is non-null.
    /// </summary>
    private ReactiveProperty<GameObject> selectSave;
    
    /// <summary>
    /// Static, so it is shared by every instance of this class and replaced each time OnAwake runs.
    /// </summary>
    public static ReactiveProperty<FileInfo> fileInfo;

    private List<GameObject> texts = new List<GameObject>();

    public override void OnAwake()
    {
        base.OnAwake();
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        createSave.onClick.AddListener(() =>
        {
            CreateSaveFunc();
        });
        deleteSave.onClick.AddListener(() =>
        {
            // This button loads the Login scene and disposes the game data rather than deleting a
            // save.
            BackToLogin();
        });
        selectSave = new ReactiveProperty<GameObject>(null);
        selectSave.Subscribe(value =>
        {
            deleteSave.interactable = value != null;
        }).AddTo(this);
        fileInfo = new ReactiveProperty<FileInfo>();
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        LoadAllSaveFiles();
    }

    void DeleteSaveFuc()
    {
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
        {
            File.Delete(fileInfo.Value.FullName);
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90363));
            LoadAllSaveFiles();
            selectSave.Value = null;
            fileInfo.Value = null;
        },null, Localization.Get(200061), string.Format(Localization.Get(90365), fileInfo.Value.Name), Localization.Get(90366), Localization.Get(200297));
    }

    /// <summary>
    /// Starts the asynchronous Login scene load, then disposes FacadeMgr.gameData right away.
    /// </summary>
    public void BackToLogin()
    {
        FacadeMgr.sceneMgr.LoadSceneAsync("Login");
        FacadeMgr.gameData.Dispose();
    }
    
    private void CreateSaveFunc()
    {
        // With a selection, the confirmed action overwrites: the picked file is deleted before
        // SaveFinishGame writes a new one, then the list is rebuilt and the selection cleared.
        if (selectSave.Value != null)
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
                {
                    File.Delete(fileInfo.Value.FullName);
                    SavingAndLoading.GameSaveMgr.SaveFinishGame();
                    LoadAllSaveFiles();
                    fileInfo.Value = null;
                    selectSave.Value = null;
                },null, Localization.Get(90606), Localization.Get(90607), Localization.Get(90608), Localization.Get(200297));

        }
        else
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
                {
                    SavingAndLoading.GameSaveMgr.SaveFinishGame();
                    LoadAllSaveFiles();
                },null, Localization.Get(200145), Localization.Get(90610), Localization.Get(90611), Localization.Get(200297));
        }
    }

    private void LoadAllSaveFiles()
    {
        Utility.ResetCache(texts);
        
        FileInfo[] filesName = new DirectoryInfo(AppConst.savePath).GetFiles();
        List<FileInfo> files = new List<FileInfo>();
        // Autosaves go first, newest creation time first, then the other files in the same order;
        // the loop below skips autosaves, so the shown items run newest-first.
        files.AddRange(filesName.ToList().Where(x => x.Name.Contains("autosave")).OrderByDescending(x => x.CreationTimeUtc.Ticks));
        files.AddRange(filesName.ToList().Where(x => !x.Name.Contains("autosave")).OrderByDescending(x => x.CreationTimeUtc.Ticks));
        filesName = files.ToArray();
        
        for (int i = 0; i < filesName.Length; i++)
        {
            FileInfo file = filesName[i];
            GameObject obj;
            if (!file.Name.Contains("autosave"))
            {
                //正常存档
                obj = ResourceMgr.CreateUIPrefab(saveItem, layout);
                obj.GetComponent<SaveItem>().SetSaveHitstory(file.Name);
                texts.Add(obj);
                obj.GetComponent<Button>().OnPointerClickAsObservable().Subscribe(value =>
                {
                    selectSave.Value = obj;
                    fileInfo.Value = file;
                    Utility.CreateSelecting(obj.transform, "selecting"); 
                }).AddTo(obj);
                Debug.Log(file.FullName);
            }
        }
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        selectSave.Value = null;
        fileInfo.Value = null;
    }

    public void ResetSelect()
    {
        selectSave.Value = null;
        fileInfo.Value = null;
        // Also removes the highlight object created by Utility.CreateSelecting.
        Destroy(Utility.selecting);
    }
}
