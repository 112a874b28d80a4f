using System;
using System.Collections.Generic;

/// <summary>
/// sim战斗信息脚本
/// </summary>
[Serializable]
public class PlayerSkillTestList
{
    /// <summary>
    /// 角色等级
    /// </summary>
    public int Level=1;
	/// <summary>
	/// 是否是上场人
	/// </summary>
	public bool fight=false;
    /// <summary>
    ///是否是神 
    /// </summary>
    public bool isGod;
    /// <summary>
    /// 角色id
    /// </summary>
    public int 角色id;
    /// <summary>
    /// 技能名（待机受到攻击(待机)(受击)  idle,Attack,OnAttack）
    /// </summary> 
    public List<string> 技能名;
    /// <summary>
    /// 特性
    /// </summary>
	public List<int> 特性;
	public List<EquipDataSim> 装备;
	public List<RuneSim> 符文;
}
[Serializable]
public class EquipDataSim
{
	public string propId;
	public int lv;
}

[Serializable]
public class RuneSim
{
	public string rune;
}
