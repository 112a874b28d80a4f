/*
 * Decides whether an inventory item appears in a list for a given display mode. CanShow checks the
 * stack count, then hands the prop config, wanted function, item data and player data to a freshly
 * created filter object chosen by the mode. Most filters compare the prop's function with the
 * requested one. They differ in the extra rules: job fit, owner, whether the item can combine or
 * be used, and hallow state. The hallow rules read the current map and hallow release state from
 * FacadeMgr.gameData.
 */
using System;
using rv.Cp.Json;
using UnityEngine;

public class FillterMgr
{
    /// <summary>
    /// Checks run in order, so an empty stack (num 0) is hidden in every mode. AllNoGroupShowed and
    /// AllShow accept any non-empty stack, and All only matches propfuc. Weapon, skill and card
    /// modes share the job check, and any mode not listed returns false. The weapon, skill, card,
    /// rune and hallow modes read playerData.battleInfo or playerData.Cid, so callers must pass a
    /// player for them.
    /// </summary>
    public static bool CanShow(GameTypes.PropFuc fuc, EquipData data, PropConfig prop,
        CharacterData playerData = null,
        InteratorShowType showtype = InteratorShowType.All)
    {
        if (data.num == 0)
            return false;
        if (showtype == InteratorShowType.AllNoGroupShowed)
        {
            return true;
        }

        if (showtype == InteratorShowType.All)
        {
            return new NormalFillters().FillterAgrithms(prop, fuc);
        }

        if (showtype == InteratorShowType.EquipByWeapon)
        {
            return new ShowOnlyPlayers().FillterAgrithms(prop, fuc, data, playerData);
        }

        if (showtype == InteratorShowType.EquipBySkill)
        {
            return new ShowOnlyPlayers().FillterAgrithms(prop, fuc, data, playerData);
        }

        if (showtype == InteratorShowType.EquipByRune)
        {
            return new ShowOnlyPlayers().FillterAgrithmsRejectJobRequired(prop, fuc, data, playerData);
        }

        if (showtype == InteratorShowType.EquipByHallow)
        {
            return new ShowOnlyPlayers().FillterAgrithmsRejectJobRequiredAndHallowInfo(prop, fuc, data, playerData);
        }

        if (showtype == InteratorShowType.AllExceptNoCombined)
        {
            return new ShowOnlyCanCombine().FillterAgrithms(prop, fuc, data);
        }

        if (showtype == InteratorShowType.UseProp)
        {
            return new ShowOnlyCanUse().FillterAgrithms(prop, fuc, data);
        }

        if (showtype == InteratorShowType.EquipByPoition)
        {
            return new ShowOnlyPoitions().FillterAgrithms(prop, fuc, data);
        }

        if (showtype == InteratorShowType.OnlyShowTaskProp)
        {
            return new ShowOnlyTask().FillterAgrithms(prop, fuc, data);
        }
        if (showtype == InteratorShowType.EquipByCard)
        {
            return new ShowOnlyPlayers().FillterAgrithms(prop, fuc, data, playerData);
        }
        if (showtype == InteratorShowType.AllShow)
        {
            return true;
        }

        return false;
    }
}

public class ShowOnlyTask
{
    /// <summary>
    /// Ignores fuc and data and accepts only props whose propfuc is 任务.
    /// </summary>
    internal bool FillterAgrithms(PropConfig prop, GameTypes.PropFuc fuc, EquipData data)
    {
        if (prop.propfuc != GameTypes.PropFuc.任务)
        {
            return false;
        }
        return true;
    }
}

public class ShowOnlyCanUse
{
    /// <summary>
    /// 食材 and 未知 props pass only when they have a skillname, and they return early, so isRecovery
    /// is never checked for them. 迷之种子 passes when its skillname contains "AddBehaviour" and
    /// otherwise falls through to the isRecovery test, which is the only test for every other
    /// function.
    /// </summary>
    internal bool FillterAgrithms(PropConfig prop, GameTypes.PropFuc fuc, EquipData data)
    {
        if (prop.propfuc == GameTypes.PropFuc.食材 || prop.propfuc == GameTypes.PropFuc.未知)
        {
            if (!string.IsNullOrEmpty(prop.skillname))
            {
                return true;
            }
            return false;
        }

        if (prop.propfuc == GameTypes.PropFuc.迷之种子)
        {
            if (!string.IsNullOrEmpty(prop.skillname) && prop.skillname.Contains("AddBehaviour"))
            {
                return true;
            }
        }

        if (prop.isRecovery)
        {
            return true;
        }

        return false;
    }
}

public class ShowOnlyPoitions
{
    internal bool FillterAgrithms(PropConfig prop, GameTypes.PropFuc fuc, EquipData data)
    {
        // Needs all three: the prop can be used in battle, it is a 迷之种子, and the item is unowned
        // (ownerId 0, the value WithDraw resets it to).
        if (prop.isUseInBattle && prop.propfuc == GameTypes.PropFuc.迷之种子 && data.ownerId == 0)
        {
            return true;
        }

        return false;
    }
}

public class ShowOnlyCanCombine
{
    internal bool FillterAgrithms(PropConfig prop, GameTypes.PropFuc fuc, EquipData data)
    {
        // The function must match, and props flagged CantComb are excluded even when it does.
        if (prop.propfuc != fuc)
        {
            return false;
        }

        if (prop.CantComb)
        {
            return false;
        }

        return true;
    }
}

public class ShowOnlyPlayers
{
    internal bool FillterAgrithms(PropConfig prop, GameTypes.PropFuc fuc, EquipData data, CharacterData playerData)
    {
        if (prop.propfuc != fuc)
        {
            return false;
        }
        // After the function match, the job fit is left to Utility.BinaryEnum, with the prop's
        // jobRequired cast to int and the player's job.
        return Utility.BinaryEnum((int)prop.jobRequired, playerData.battleInfo.job);
    }

    internal bool FillterAgrithmsRejectJobRequired(PropConfig prop, GameTypes.PropFuc fuc, EquipData data,
        CharacterData playerData)
    {
        // Items owned by another character are rejected, while unowned items (ownerId 0) and the
        // player's own items pass; jobRequired is never consulted here.
        if (data.ownerId != 0 && data.ownerId != playerData.Cid)
        {
            return false;
        }

        return prop.propfuc == fuc;
    }

    internal bool FillterAgrithmsRejectJobRequiredAndHallowInfo(PropConfig prop, GameTypes.PropFuc fuc, EquipData data,
        CharacterData playerData)
    {
        if (prop.propfuc != fuc)
        {
            return false;
        }

        // A hallow shows if its starting map is the current map root, or otherwise if it has been
        // released. The config lookup by prop.Name is dereferenced directly, so every prop
        // reaching this point needs a HallowConfig.
        if (HallowConfig.GetConfigByName(prop.Name).StartMapName ==
            FacadeMgr.gameData.currentMapRootName.Value)
        {
            return true;
        }

        if (FacadeMgr.gameData.IsReleaseHallow(prop.Name))
        {
            return true;
        }

        return false;
    }
}

public class NormalFillters
{
    public bool FillterAgrithms(PropConfig propConfig, GameTypes.PropFuc func)
    {
        return propConfig.propfuc == func;
    }

    /// <summary>
    /// Same two tests as FillterAgrithmsRejectJobRequiredAndHallowInfo in the opposite order: a
    /// released hallow passes without the HallowConfig lookup.
    /// </summary>
    internal bool FillterAgrithmsWithHallows(PropConfig prop, GameTypes.PropFuc fuc)
    {
        if (prop.propfuc != fuc)
        {
            return false;
        }

        if (FacadeMgr.gameData.IsReleaseHallow(prop.Name))
        {
            return true;
        }

        if (HallowConfig.GetConfigByName(prop.Name).StartMapName ==
            FacadeMgr.gameData.currentMapRootName.Value)
        {
            return true;
        }

        return false;
    }
}

public class FillterShowHallowsProp
{
    /// <summary>
    /// Only the function is compared, giving the same result as NormalFillters.FillterAgrithms.
    /// </summary>
    public bool FillterAgrithms(PropConfig propConfig, GameTypes.PropFuc func)
    {
        if (propConfig.propfuc != func)
        {
            return false;
        }

        return true;
    }
}
