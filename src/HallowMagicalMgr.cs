/*
 * Runs a hallow's script functions, found by its config's skillname, on a character.
 */
using UnityEngine;

public class HallowMagicalMgr
{
    public static ScriptFunc GetHallowMagical(string hallowId)
    {
        return LuaSumlator.GetFunction(HallowConfig.GetConfig(hallowId).GetProp().skillname);
    }


    public static ScriptFunc GetHallowMagicalOnExit(string hallowId)
    {
        // The exit function's name is skillname plus OnExit, e.g. X becomes XOnExit.
        return LuaSumlator.GetFunction(HallowConfig.GetConfig(hallowId).GetProp().skillname+"OnExit");
    }

    public static void EffectTarget(CharacterBattleCtrl cbc, string hallowId)
    {
        GetHallowMagical(hallowId).Invoke(cbc,hallowId);
        var config = HallowConfig.GetConfig(hallowId);
        // After the script, a Constant buff with the config's name and icon is added.
        cbc.AddContantBuff(config.Name, config.IconPath, BuffType.Constant);
    }
}
