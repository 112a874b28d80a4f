/*
 * Static lazy accessors for the scene's MCS board, the UI camera and the map's PlayMakerFSM, each
 * found by type or GameObject name on first use and cached.
 */
using UnityEngine;
using static Mgr.GameTypes;

public class InGameMgr
{
    static MCS board;
    /// <summary>
    /// Reading currentCard goes through Board, so it can trigger the lookup.
    /// </summary>
    public static MCSCard currentCard { get { return Board.curretPoint.Value; } }
    public static MCS Board
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so the lookup reruns once
            // the cached one is destroyed.
            if (board == null)
            {
               board = GameObject.FindObjectOfType<MCS>();
               return board;
            }

            return board;
        }
        set
        {
            board = value;
        }
    }

    static Camera uiCamera;
    public static Camera UICamera
    {
        get
        {
            if (uiCamera == null)
            {
                uiCamera = GameObject.Find("UICam").GetComponent<Camera>();
                return uiCamera;
            }

            return uiCamera;
        }
    }
    static PlayMakerFSM mapController;
    public static PlayMakerFSM MapController
    {
        get
        {
            if (mapController == null)
            {
                mapController = GameObject.Find("MainMapController").GetComponent<PlayMakerFSM>();
                return mapController;
            }
             

            return mapController;
        }
    }
}
