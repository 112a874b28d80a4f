// Stand-in for Steamworks.NET (the Steam store and sign-in service) and its SteamManager. Holds only what
// src calls. Plain: Steam is never running here, so SteamManager.Initialized is false, nothing is
// subscribed or installed, and every query answers "no".
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}

namespace Steamworks
{
    public struct PublishedFileId_t
    {
    }

    public enum EItemState
    {
        k_EItemStateInstalled = 4
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() => "english";
    }

    public static class SteamFriends
    {
        public static void ActivateGameOverlayToWebPage(string pchURL) { }
    }

    public static class SteamUserStats
    {
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return false;
        }

        public static bool SetAchievement(string pchName) => false;
        public static bool ResetAllStats(bool bAchievementsToo) => false;
        public static bool StoreStats() => false;
    }

    public static class SteamUGC
    {
        public static uint GetNumSubscribedItems() => 0;
        public static uint GetSubscribedItems(PublishedFileId_t[] pvecPublishedFileID, uint cMaxEntries) => 0;
        public static uint GetItemState(PublishedFileId_t nPublishedFileID) => 0;

        public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
        {
            punSizeOnDisk = 0;
            pchFolder = null;
            punTimeStamp = 0;
            return false;
        }
    }
}
