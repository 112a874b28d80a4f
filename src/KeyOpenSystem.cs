/*
 * Opens the UI system named by OpenUIName from the attached button or from the OpenPropUseMenu
 * key. With UseReActive it toggles instead: it opens the system when it is missing or inactive and
 * closes it when it is active. With cantUseInBattle the key is ignored while the pick system
 * reports isstart; the button click is not checked.
 */
using UnityEngine;

using UnityEngine.UI;
using UniRx;
using System;
public class KeyOpenSystem : MonoBehaviour
{
    public SystemType OpenUIName;
    public bool UseReActive;
    public Button open;
    public bool cantUseInBattle;
    void Start()
    {
        open = GetComponent<Button>();
        var btn = open;
        if (btn != null)
        {
            btn.OnClickAsObservable().Subscribe(x =>
            {
                Active();
            }).AddTo(this);
        }
    }

    void Active()
    {
        if (UseReActive)
        {
            if ((FacadeMgr.uiMgr.GetUI(OpenUIName) == null))
            {
                FacadeMgr.uiMgr.OpenUI(OpenUIName);
            }
            else
            {
                if (FacadeMgr.uiMgr.GetUI(OpenUIName).gameObject.activeSelf)
                {
                    FacadeMgr.uiMgr.CloseUI(OpenUIName);
                }
                else
                {
                    FacadeMgr.uiMgr.OpenUI(OpenUIName);
                }
            }
        }
        else
        {
            FacadeMgr.uiMgr.OpenUI(OpenUIName);
        }
    }

    private PickSystem _pickSystem;
    void Update()
    {
        if (cantUseInBattle)
        {
            // The pick system is looked up each frame until it is found and then cached; while it
            // does not exist, the key is not blocked.
            if(_pickSystem == null)
            {
                _pickSystem = FacadeMgr.uiMgr.GetUI<PickSystem>(SystemType.PickedSystem);
            }
            if(_pickSystem != null)
            {
                if (_pickSystem.isstart)
                {
                    return;
                }
            }
        }
        if (InputManager.GetKeyDown(FacadeMgr.inputMgr.OpenPropUseMenu))
        {
            Active();
        }
    }
}
