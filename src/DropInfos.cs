/*
 * Declares the shapes of drop data: item entries with the maps and rates they drop at, kept in a
 * static dictionary keyed by string.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropInfos : ConfigInfo
{
    public void ReloadDropInfos()
    {

    }

    public class DropInfo
    {
        public string PropId;

        public List<CharacterDropInfo> CharacterDropInfos;
    }

    public class CharacterDropInfo
    {
        public string dropMapName;
        public float droprate;
    }

    public static Dictionary<string, DropInfo> characterDropInfos = new Dictionary<string, DropInfo>();
}
