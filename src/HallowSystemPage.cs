/*
 * A book page for hallow props. Start lists every prop whose function is 神器 and whose hallow
 * config has a start map, with one BookItem each. Refresh marks each item as owned when the
 * player's props contain that prop id.
 */
using Boo.Proto;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HallowSystemPage : SystemPage
{
    public GameObject itemPre;
    public Transform layout;
    private Dictionary<string, PropConfig> books = new Dictionary<string, PropConfig>();
    private Dictionary<string, EquipData> contains = new Dictionary<string, EquipData>();
    public Dictionary<string, BookItem> BagItemBases = new Dictionary<string, BookItem>();

    void Start()
    {
        foreach (var item in ConfigInfo.Props)
        {
            if (item.Value.propfuc == GameTypes.PropFuc.神器)
            {
                // The prop's Model field is used as the hallow config key.
                var hallow = HallowConfig.GetConfig(item.Value .Model); 

                if (!string.IsNullOrEmpty(hallow .StartMapName))
                {
                    books.Add(item.Key, item.Value);
                }
                
            }
        }

        foreach (var item in books)
        {
            GameObject go = ResourceMgr.CreateUIPrefab(itemPre, layout);
            BookItem bookItem = go.AddComponent<BookItem>();
            BagItemBases.Add(item.Key, bookItem);
            go.SetActive(true);
            bookItem.SetView(item.Value, false);
        }
        Refresh();
    }

    public override void Refresh()
    {
        contains.Clear();
        foreach (var kv in FacadeMgr.gameData.props)
        {
            if (kv.Value.GetProp().propfuc == GameTypes.PropFuc.神器)
            {
                // Keyed by propId, so two owned props with the same id would make Add throw.
                contains.Add(kv.Value.propId, kv.Value);
            }
        }

        foreach (var item in BagItemBases)
        {
            // Owned hallows without a book entry are skipped, since the loop walks only the book
            // items.
            item.Value.SetView(books[item.Key], contains.ContainsKey(item.Key));
        }
    }

}
