/*
 * Loads Steam Workshop mods by reading Mode.txt in each installed subscribed item's folder. If
 * that text mentions ChangeSprite, it registers a FaceSpriteFolderMethod and records the mode for
 * HasMode. That method looks for a Sprites subfolder and stores its path, minus the last
 * "Sprites", in outFaceSpritePath. ModInit is not a MonoBehaviour, so its Start runs only when
 * something calls it.
 */
using System.IO;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class ModInit
{
    /// <summary>
    /// This list grows across folders. After each folder with a Mode.txt, every stored mod runs
    /// Anal again in list order, so outFaceSpritePath ends up with the most recently added sprite
    /// mod's path.
    /// </summary>
    private static List<FolderMethod> mods = new List<FolderMethod>();
    private static HashSet<ModType> modes = new HashSet<ModType>();
    public static string outFaceSpritePath;

    public enum ModType
    {
        ChangeSprite,
    }

    public static bool HasMode(ModType modType)
    {
        return modes.Contains(modType);
    }
    public void Start()
    {
        ReadAllMod();
    }

    public void ReadAllMod()
    {
        var count = SteamUGC.GetNumSubscribedItems();
        PublishedFileId_t[] itemIds = new PublishedFileId_t[count];
        SteamUGC.GetSubscribedItems(itemIds, count);
        foreach (var itemId in itemIds)
        {
            // Only items with the installed bit set in their state flags have a folder to read.
            if ((SteamUGC.GetItemState(itemId) & (uint)EItemState.k_EItemStateInstalled) ==
                (uint)EItemState.k_EItemStateInstalled)
            {
                ulong sizeOnDisk;
                string folderPath;
                // This value goes into GetItemInstallInfo's folder buffer size argument, so the
                // folder path is read up to 300 characters.
                uint timeStamp = 300; 

                if (SteamUGC.GetItemInstallInfo(itemId, out sizeOnDisk, out folderPath, timeStamp,
                        out uint timeAdded))
                {
                    //这里进行模组的具体加工
                    FolderAnalysis(folderPath);
                }
            }
        }
    }

 

    private void FolderAnalysis(string folderPath)
    {
        string configfullname = folderPath + "/"+"Mode.txt";
        bool exit = File.Exists(configfullname);
        if (exit)
        {
            
            string folderModeConfig = File.ReadAllText(configfullname);
            // Any occurrence of the text ChangeSprite anywhere in the file counts as a match.
            if (folderModeConfig.Contains(ModType.ChangeSprite.ToString()))
            {
                mods.Add(new FaceSpriteFolderMethod(folderPath, folderModeConfig));
                modes.Add(ModType.ChangeSprite);
            }
            foreach (var mod in mods)
            {
                mod.Anal();
            }
        }

    }
    
}
/// <summary>
/// Base for a mod handler that holds a mod folder path and the text of its Mode.txt. Subclasses act
/// on these in Anal.
/// </summary>
public abstract class FolderMethod
{
    public string folderpath;
    public string config;
    public abstract void Anal();

    protected FolderMethod(string folderpath, string config)
    {
        this.folderpath = folderpath;
        this.config = config;
    }
}
public class FaceSpriteFolderMethod : FolderMethod
{
    string targetpath;
    public override void Anal()
    {
        if (config.Contains(ModInit.ModType.ChangeSprite.ToString()))
        {
            if (Utility.SearchForSpritesSubfolder(folderpath, "Sprites",out targetpath))
            {
                int spritesIndex = targetpath.LastIndexOf("Sprites", System.StringComparison.Ordinal);
                // For example, a found path of C:/mods/1/Sprites becomes C:/mods/1/. If "Sprites"
                // is absent, the path is kept as found.
                ModInit.outFaceSpritePath = spritesIndex >= 0 ? targetpath.Remove(spritesIndex, "Sprites".Length) : targetpath;
                Debug.LogError(targetpath);
             
            }

          
        }

     


    }

    public FaceSpriteFolderMethod(string folderpath, string config) : base(folderpath, config)
    {
    }
}
