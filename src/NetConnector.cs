/*
 * The game's connection to its gate server (used only when FacadeMgr.UseNetWorking is on).
 * ConnectServer starts a TCP connection; Update, called each frame by ConnectServer, reports once
 * whether it came up and drains what the server sends (the game handles no server messages).
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

public static class NetConnector
{
    static TcpClient client;
    static Task connecting;
    static readonly byte[] buffer = new byte[4096];

    public static void ConnectServer(string host, int port)
    {
        client?.Dispose();
        client = new TcpClient();
        connecting = client.ConnectAsync(host, port);
    }

    public static void Update()
    {
        if (connecting != null && connecting.IsCompleted)
        {
            if (connecting.IsFaulted)
            {
                Debug.LogError("NetConnector: " + connecting.Exception?.GetBaseException().Message);
            }
            else
            {
                Debug.Log("NetConnector: connected");
            }
            connecting = null;
        }
        if (client != null && client.Connected && client.Available > 0)
        {
            client.GetStream().Read(buffer, 0, Math.Min(buffer.Length, client.Available));
        }
    }
}
