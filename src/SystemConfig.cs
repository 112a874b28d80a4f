/// <summary>
/// 系统技能配置
/// </summary>
public class SystemConfig
{
    public int nameId;
    public string ShowName { get { return Localization.Get(nameId); } }

    /// <summary>
    /// 系统编号
    /// </summary>
    public int id;
    /// <summary>
    /// 技能名字
    /// </summary>
    public string name;
    /// <summary>
    /// 技能指令
    /// </summary>
    public string luaCommand;
    /// <summary>
    /// 条件检查
    /// </summary>
    public string luaCondition;
    /// <summary>
    /// 一级菜单图片路径
    /// </summary>
    public string spritePath;


    public bool issystem;
    public void Do()
    {
        if (CanShow() == false)
        {
            return;
        }
        LuaSumlator.GetFunction(luaCommand)?.Invoke();
    }

    /// <summary>
    /// 条件检查(调试模式或无条件时直接开启)
    /// </summary>
    /// <returns></returns>
    public bool CanShow()
    {
       
        if (FacadeMgr.Instance.DebugSkills)
        {
            return true;
        }
        if (string.IsNullOrEmpty(luaCondition))
        {
            return true;
        }
        return ConditionMgr.CheckCondition(luaCondition);
    }
}
