/*
 * Shows every character that can drop. Start collects the character ids from all drop tables and
 * makes one item per id, each first set with false as the owned flag. Refresh then sets each item
 * from whether the game data contains that character.
 */
using Boo.Proto;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSystemPage : SystemPage
{
    public GameObject itemPre;
    public Transform layout;

    void Start()
    {
        // Ids go into a set, so a character listed in several drop tables still gets only one
        // item.
        foreach (var kv in ConfigInfo.Instance.CharacterDrops)
        {
            foreach (var item in kv.Value.drops)
            {
                chars.Add(item.charId);
            }
        }

        foreach (var charid in chars)
        {
            GameObject go = ResourceMgr.CreateUIPrefab(itemPre, layout);
            CharacterItem item = go.AddComponent<CharacterItem>();
            CharacterItems.Add(charid, item);
            go.SetActive(true);
            item.SetView(charid, false);
        }

        Refresh();
    }


    HashSet<long> chars = new HashSet<long>();

    private Dictionary<long, CharacterItem> CharacterItems = new Dictionary<long, CharacterItem>();
    public override void Refresh()
    {
        foreach (var item in CharacterItems)
        {
            item.Value.SetView(item.Key, FacadeMgr.gameData.ContainCharacter(item.Key.ToString()));
        }
    }
}
