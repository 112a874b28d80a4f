/*
 * Logs the gate server address and port, connects to it on Initialize, then pumps NetConnector
 * every frame through Update.
 */
using UnityEngine;
using UniRx;

using System.Net.Sockets;

public class ConnectServer : ManagerBase
{
    public override void Initialize()
    {
        base.Initialize();
        Debug.LogError(Localization.Get(90081) + ResourceMgr.Instance.config.gateserver + " " + ResourceMgr.Instance.config.port);
        NetConnector.ConnectServer(ResourceMgr.Instance.config.gateserver, ResourceMgr.Instance.config.port);
    }
    public void Update()
    {
        NetConnector.Update();
    }
}
