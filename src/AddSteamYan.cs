/*
 * Opens a given URL in the Steam overlay's web browser.
 */
using Steamworks;
using UnityEngine;

public class AddSteamYan : MonoBehaviour
{
    public void AddToSteamWish(string url)
    {
        SteamFriends.ActivateGameOverlayToWebPage(url);
    }
}
