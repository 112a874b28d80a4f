/*
 * Runs the enemy book page. Start subscribes to ShowEnemyBookInfo, builds one EnmeyItem per
 * Monster, Enmey or Role character not hidden from the book, and clicks the first item. Each click
 * broadcasts that message, and OnItemClick stores the clicked CharacterData as currentData and
 * fills in the name, description and drop list. Attribute texts and hover tips are found by
 * matching child object names to attribute field names.
 */
using Boo.Proto;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class EnemySystemPage : SystemPage
{
    public GameObject itemPre;
    public Transform layout;
    CharacterData currentData;

    HashSet<long> chars = new HashSet<long>();

    private Dictionary<long, EnmeyItem> CharacterItems = new Dictionary<long, EnmeyItem>();

    public Text des;
    public Text named;
    public Transform Droplayout;
    public GameObject showDrop;
    public Dictionary<FieldInfo, Text> texts;

    /// <summary>
    /// Removes the subscription made in Start, so the destroyed page no longer gets item clicks.
    /// </summary>
    void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.ShowEnemyBookInfo, this);
    }

    void Start()
    {
        FacadeMgr.AddMessage(Commands.ShowEnemyBookInfo, this, OnItemClick);

        CharacterData.CheckLoadCharacterInfo();

        // Keeps only characters in the three book camps that are not flagged notshowInBook,
        // ordered by ascending ShowLevel, before their ids enter the set.
        foreach (var item in CharacterData.characters.Where(x => (x.Value.camp == GameTypes.CharacterCamp.Monster || x.Value.camp == GameTypes.CharacterCamp.Enmey || x.Value.camp == GameTypes.CharacterCamp.Role) && !x.Value.notshowInBook)
            .ToDictionary(x => x.Key, x => x.Value).OrderBy(x => x.Value.ShowLevel))
        {
            if (item.Value.camp == GameTypes.CharacterCamp.Monster
                || item.Value.camp == GameTypes.CharacterCamp.Enmey
                || item.Value.camp == GameTypes.CharacterCamp.Role)
            {
                chars.Add(item.Key);
            }
        }

        foreach (var charid in chars)
        {
            GameObject go = ResourceMgr.CreateUIPrefab(itemPre, layout);
            EnmeyItem item = go.AddComponent<EnmeyItem>();
            CharacterItems.Add(charid, item);
            go.SetActive(true);
            item.SetView(charid, false);
        }


        texts = new Dictionary<FieldInfo, Text>();

        // An attribute gets an entry only if a child named after its field plus "des" exists; for
        // a field named hp, the child must be hpdes.
        foreach (var item in GameTypes.AttributeFields)
        {
            Text txt = Utility.FindChild<Text>(transform, item.Name + ("des"));
            if (txt != null)
            {
                texts.Add(item, txt);
            }
        }

        Refresh();
        SetTips();

        // Selects the first item, which broadcasts ShowEnemyBookInfo and fills the detail panel;
        // First throws if no character passed the filter.
        CharacterItems.First().Value.Click();
    }

    public override void Refresh()
    {
        foreach (var item in CharacterItems)
        {
            // Every book entry is shown with true as the owned flag, whatever the player holds.
            item.Value.SetView(item.Key,true);
        }
    }

    void OnItemClick(object[] parms)
    {
        // The first message argument must be the clicked CharacterData; anything else leaves
        // currentData null and the panel unchanged.
        currentData = parms[0] as CharacterData;
        if (currentData != null)
        {
            ShowDes();
            ShowDrop();
        }
    }
    List<GameObject> drops = new List<GameObject>();


    void ShowDrop()
    {
        Utility.ResetCache(drops);

        // A character without a drop config gets an empty drop list after the reset above.
        CharacterDropConfig dropInfo = CharacterDropConfig.GetCharacterDropConfig(currentData.tempId);

        if (dropInfo != null)
        {
            foreach (var item in dropInfo.drops)
            {
                GameObject go =  ResourceMgr.CreateUIPrefab(showDrop, Droplayout,false);

                go.GetComponent<ShowDropRateItem>().SetDropData(item);

                go.SetActive(true);

                drops.Add(go);
            }

        }

    }

    void SetTips()
    {
        foreach (var item in GameTypes.AttributeFields)
        {
            var image =  Utility.FindChild<Image>(transform, item.Name);

            if (image == null)
            {
                continue;
            }
            // Each attribute icon gets an EventListener that shows that attribute's description
            // tip at the pointer on enter and closes it on exit.
            EventListener el = image.gameObject.AddComponent<EventListener>();

            el.onEnter = (eve) =>
            {
                FacadeMgr.uiMgr.ShowContentTip(StringMgr.GetAtt(item.Name).description, eve.position);
            };
            el.onExit = (eve) =>
            {
                FacadeMgr.uiMgr.CloseContentTip();
            };
        }
    }

    void ShowDes()
    {
        des.text = (currentData.des);
        named.text = (currentData.Name);
    }


    public void RefreshPropties()
    {
        AttributeMgr am = new AttributeMgr(currentData);
        Attribtues att = am.GetAttributes();


        Attribtues addAtt = currentData.AddAtt;

        Utility.Instance.CreateFrameDoNoDelete(texts, (key, text) =>
        {
           AttDes desc= StringMgr.GetAtt (key.Name);

            // The bonus from AddAtt is rounded to the attribute's round digits and passed to
            // StringMgr.GetColor, which picks the opening tag closed by </color>.
            double addValue = System.Math.Round(addAtt.GetValue(key.Name), desc.round) ;

            // showOther switches to othershowtext and otherfactor; for example, a value of 0.25
            // with factor 100 and round 1 prints 25.
            if (desc.showOther)
            {
                text.text = (string.Format("{0} {1} </color>", StringMgr.GetColor(addValue), string.Format
                    (desc.othershowtext, System.Math.Round((double)key.GetValue(att) * desc.otherfactor, desc.round).ToString())));
            }
            else
            {
                text.text = (string.Format("{0} {1} </color>", StringMgr.GetColor(addValue), string.Format
                    (desc.showtext, System.Math.Round((double)key.GetValue(att) * desc.factor, desc.round).ToString(),
                    string.Empty)));
            }

        });
    }
}
