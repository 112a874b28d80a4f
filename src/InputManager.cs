/*
 * Holds the game's key bindings and static input wrappers. Bindings start at the field
 * initializers; Initialize calls ResetInput, which overwrites most of them from GameOptions,
 * looking each option up by the InputEnum member's name. Fields not touched there, such as left,
 * right, confirm and escape, keep their initial keys. The static Get methods wrap
 * UnityEngine.Input but report false while the UI manager says its optional system is open, muting
 * gameplay input behind that screen.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Input manager.
/// </summary>
public class InputManager : ManagerBase
{
    public float CameraRotation;
    public static int ClickMove = 1;
    public static int SelectCharacter = 0;
    public static string CameraScaler = "Mouse ScrollWheel";
    public KeyCode left = KeyCode.A;
    public KeyCode right = KeyCode.D;
    public KeyCode confirm = KeyCode.KeypadEnter;
    public KeyCode escape = KeyCode.Escape;
    /// <summary>
    /// Index order matters: ResetInput fills 0 from NormalA and 1 to 5 from SKILL1 to SKILL5, so
    /// the array must keep at least six slots.
    /// </summary>
    public KeyCode[] skills = { KeyCode.F, KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.R, KeyCode.C };
    /// <summary>
    /// Filled by ResetInput from Role1 to Role5, one per index.
    /// </summary>
    public KeyCode[] players = {KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5};
    public KeyCode godTime = KeyCode.C;
    public KeyCode godSkill = KeyCode.V;
    public KeyCode showAllBattleLine = KeyCode.LeftAlt;
    public KeyCode changeTarget = KeyCode.Tab;
    public KeyCode changePlayer = KeyCode.BackQuote;
    public KeyCode RotationCamera = KeyCode.Z;
    public KeyCode OpenPropUseMenu = KeyCode.Space;
    public KeyCode Stop = KeyCode.S;
    /// <summary>
    /// Filled by ResetInput from T1 to T3.
    /// </summary>
    public KeyCode[] teams = { KeyCode.F1, KeyCode.F2, KeyCode.F3 };
    public KeyCode AutoBattle = KeyCode.B;
    public KeyCode SwitchGod = KeyCode.X;

    /// <summary>
    /// Member names double as option names in GameOptions, so renaming one changes which option
    /// GetKeyValue reads.
    /// </summary>
    public enum InputEnum
    {
        Role1,
        Role2,
        Role3,
        Role4,
        Role5,
        PlayerSW,
        EnemySW,
        BattleLine,
        NormalA,
        SKILL1,
        SKILL2,
        SKILL3,
        SKILL4,
        SKILL5,
        GODSKILL,
        GODTrigger,
        RotationCamera,
        UseProp,
        Stop,
        T1, 
        T2,
        T3, 
        AutoBattle,
        SwitchGod
    }

    public KeyCode GetKeyValue(InputEnum enumType)
    {
        // The option name is the enum member's text, e.g. InputEnum.SKILL2 looks up option
        // "SKILL2"; GameOptions.Instance must exist when this runs.
        return GameOptions.Instance.StringToKeyCode
            (GameOptions.Instance.GetOptionValueByName(enumType.ToString()));
    }

    public float GetCameraRotationSpeed()
    {
        return GameOptions.Instance.CameraRotationSlider.value;
    }

    public float GetOutlineSlider()
    {
        return GameOptions.Instance.OutlineSlider.value;
    }

    public void ResetInput()
    {
        // Writes into the existing arrays rather than replacing them, so code holding these arrays
        // sees the new keys.
        skills[0] = GetKeyValue(InputEnum.NormalA);
        skills[1] = GetKeyValue(InputEnum.SKILL1);
        skills[2] = GetKeyValue(InputEnum.SKILL2);
        skills[3] = GetKeyValue(InputEnum.SKILL3);
        skills[4] = GetKeyValue(InputEnum.SKILL4);
        skills[5] = GetKeyValue(InputEnum.SKILL5);

        players[0] = GetKeyValue(InputEnum.Role1);
        players[1] = GetKeyValue(InputEnum.Role2);
        players[2] = GetKeyValue(InputEnum.Role3);
        players[3] = GetKeyValue(InputEnum.Role4);
        players[4] = GetKeyValue(InputEnum.Role5);
        godSkill = GetKeyValue(InputEnum.GODSKILL);
        godTime = GetKeyValue(InputEnum.GODTrigger);
        changePlayer = GetKeyValue(InputEnum.PlayerSW);
        changeTarget = GetKeyValue(InputEnum.EnemySW);
        showAllBattleLine = GetKeyValue(InputEnum.BattleLine);
        RotationCamera = GetKeyValue(InputEnum.RotationCamera);
        OpenPropUseMenu = GetKeyValue(InputEnum.UseProp);
        Stop= GetKeyValue(InputEnum.Stop);
        teams[0] = GetKeyValue(InputEnum.T1);
        teams[1] = GetKeyValue(InputEnum.T2);
        teams[2] = GetKeyValue(InputEnum.T3);
        
        AutoBattle = GetKeyValue(InputEnum.AutoBattle);
        SwitchGod =GetKeyValue(InputEnum.SwitchGod);
    }

    public override void Initialize()
    {
        base.Initialize();
        ResetInput();
    }

    public static bool GetKeyDown(KeyCode keyCode)
    {
        // Reports no press while the optional system UI is open; the same gate guards every
        // wrapper below.
        if (FacadeMgr.uiMgr.isOptionalSystemOpened())
        {
            return false;
        }

        return Input.GetKeyDown(keyCode);
    }

    public static bool GetKeyUp(KeyCode keyCode)
    {
        if (FacadeMgr.uiMgr.isOptionalSystemOpened())
        {
            return false;
        }

        return Input.GetKeyUp(keyCode);
    }

    public static bool GetMouseButtonDown(int key)
    {
        if (FacadeMgr.uiMgr.isOptionalSystemOpened())
        {
            return false;
        }
        return Input.GetMouseButtonDown(key);
    }

    public static bool GetMouseButtonUp(int key)
    {
        if (FacadeMgr.uiMgr.isOptionalSystemOpened())
        {
            return false;
        }
        return Input.GetMouseButtonUp(key);
    }

    public static bool GetMouseButton(int key)
    {
        if (FacadeMgr.uiMgr.isOptionalSystemOpened())
        {
            return false;
        }
        return Input.GetMouseButton(key);
    }

    public static bool GetButtonDown(string key)
    {
        if (FacadeMgr.uiMgr.isOptionalSystemOpened())
        {
            return false;
        }
        return Input.GetButtonDown(key);
    }

    public static bool GetAnyKeyDown()
    {
        if (FacadeMgr.uiMgr.isOptionalSystemOpened())
            return false;

        // anyKeyDown is true only in the frame a key or mouse button was first pressed.
        return Input.anyKeyDown;
    }
}
