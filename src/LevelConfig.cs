using System;

public class LevelConfig
{
    /// <summary>
    /// 级别
    /// </summary>
    public int level;
    
    /// <summary>
    ///升级所需经验值
    /// </summary>
    public Int64 requireExp;
    /// <summary>
    /// 下一等级经验值
    /// </summary>
    public Int64 nextExp;

    /// <summary>
    /// 全自动获取的要求经验值
    /// </summary>
    public Int64 requireTotalExp;
}
