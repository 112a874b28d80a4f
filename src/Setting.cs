/*
 * Holds global settings as static properties. The startup address is fixed and has no setter, so
 * it cannot change at runtime. The resource, app, login, error-report, server-list and two notify
 * addresses are plain auto-properties. They stay null until some code assigns them, and they last
 * only for the life of the process.
 */
using UnityEngine;
/// <summary>
/// 设置
/// </summary>
public class Setting
{
    /// <summary>
    /// 启动URL
    /// </summary>
    public static string START_UP_URL
    {
        get
        {
            return "https://game-start.example/startup";
        }
    }

    /// <summary>
    /// 游戏资源服务器地址
    /// </summary>
    public static string SERVER_RESOURCE_ADDR
    {
        get;
        set;
    }

    /// <summary>
    /// 应用服务器地址
    /// </summary>
    public static string APP_ADDR
    {
        get;
        set;
    }

    /// <summary>
    /// 登录URL
    /// </summary>
    public static string LOGIN_URL
    {
        get;
        set;
    }

    /// <summary>
    /// 上报错误URL
    /// </summary>
    public static string REPORT_ERROR_URL
    {
        get;
        set;
    }

    /// <summary>
    /// 服务器列表URL
    /// </summary>
    public static string SERVER_LIST_URL
    {
        get;
        set;
    }

    /// <summary>
    /// 通知URL
    /// </summary>
    public static string NOTIFY_URL
    {
        get;
        set;
    }

    /// <summary>
    /// 通知URL
    /// </summary>
    public static string NOTIFY_URL1
    {
        get;
        set;
    }
}
