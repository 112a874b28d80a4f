/*
 * Opens a web page when the attached Button is clicked. It uses the Steam overlay if useSteam is
 * set, or the system browser otherwise.
 */
using System;
using Steamworks;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MoveURL : MonoBehaviour
{
    public string url;
    public bool useSteam;
    void Start()
    {
        // The subscription is tied to this object and ends when the object is destroyed.
        GetComponent<Button>().OnClickAsObservable().Subscribe(x =>
        {
            if (useSteam)
            {
                SteamFriends.ActivateGameOverlayToWebPage(url);
            }
            else
            {
                Application.OpenURL(url);
            }
        }).AddTo(this);
    }
}
