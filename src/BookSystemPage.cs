/*
 * Builds a grid of every prop config whose jobtype is 书籍 and greys out the books the player does
 * not hold. BookSystemPage.Start adds one BookItem per book under layout and stores it by config
 * key. Refresh then scans the player's props for skill names containing "OpenBook" and passes held
 * or not-held to each BookItem.SetView. A BookItem opens its book on click only when held, and
 * reports pointer enter and exit through FacadeMgr messages to a shared tip panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Coffee.UIEffects;
using System.Collections.Generic;

// 物品对象基类
public class BookItem : MonoBehaviour,
        IPointerExitHandler,
        IPointerEnterHandler
{
    /// <summary>
    /// Set by SetView; OpenBook and the tip message both read it, so SetView must run before
    /// either.
    /// </summary>
    protected PropConfig pc;
    public UIEffect effect;

    private Button btn;
    public Image icon;
    private Image quality;
    public Text name;
    private UIEffect iconeff;

    private bool has;

    private Image Quality
    {

        get
        {
            if (quality == null)
            {
                quality = transform.FindChild<Image>("quality");
            }
            return quality;
        }
    }
    void Awake()
    {
        effect = GetComponent<UIEffect>();
        // The click handler is attached in code, so every click on the item goes to OpenBook.
        btn = gameObject.AddComponent<Button>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { OpenBook(); });

    }

    void OpenBook()
    {
        // Does nothing unless the book is held and its skill name contains "OpenBook"; the config
        // is stored on BookSystem.propConfig before ConditionMgr.LuaCommand runs the skill name
        // with it.
        if (has && pc.skillname.Contains("OpenBook"))
        {
            BookSystem.propConfig = pc;
            ConditionMgr.LuaCommand(pc.skillname, pc);
        }
    }

    public void SetView(PropConfig pc, bool has)
    {
        this.pc = pc;
        this.has = has;
        if (has)
        {
            effect.effectMode = EffectMode.None;
        }
        else
        {
            effect.effectMode = EffectMode.Grayscale;
        }

        // Icon lookup falls back in order: a child named "Icon", then "icon", then the Image on
        // this object; the result is cached so later calls skip the search.
        if (icon == null)
        {
            icon = transform.FindChild<Image>("Icon");
            if (icon == null)
            {
                icon = transform.FindChild<Image>("icon");
            }
            if (icon == null)
            {
                icon = GetComponent<Image>();
            }
        }
        if (name == null)
        {
            name = transform.FindChild<Text>("Name");
        }



        if (iconeff == null)
            iconeff = icon.GetComponent<UIEffect>();

        if (has)
        {
            iconeff.effectMode = EffectMode.None;

        }
        else
        {
            iconeff.effectMode = EffectMode.Grayscale;

        }

        icon.sprite = pc.Icon;

        Quality.color = pc.GetQualityColor();



        name.text = pc.ShowName;
    }

    //设置tips上的数据
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas, false);

        transform.CreateSelectArrowing("SelectArrow");

        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, pc, (Vector2)transform.position);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }


}





public class BookSystemPage : SystemPage
{
    Dictionary<string, PropConfig> books = new Dictionary<string, PropConfig>();
    Dictionary<string, EquipData> contains = new Dictionary<string, EquipData>();


    public GameObject itemPre;

    public Transform layout;


    public Dictionary<string, BookItem> BagItemBases = new Dictionary<string, BookItem>();

    void Start()
    {
        foreach (var item in ConfigInfo.Props)
        {
            if (item.Value.jobtype == GameTypes.JobWeaponType.书籍)
            {
                books.Add(item.Key, item.Value);
            }
        }

        foreach (var item in books)
        {
            var each = ResourceMgr.CreateUIPrefab(itemPre, layout, false);
            var itemBase = each.AddComponent<BookItem>();
            // Keys are the config keys, so Refresh can look each book up again in books with the
            // same key.
            BagItemBases.Add(item.Key, itemBase);

            each.SetActive(true);
            itemBase.SetView(item.Value, false);
        }

        Refresh();
    }

    public override void Refresh()
    {
        // Rebuilt on every call; props without a skill name are skipped before the Contains check,
        // and two held props with the same propId would make Add throw.
        contains.Clear();
        foreach (var item in FacadeMgr.gameData.props)
        {
            if (item.Value.GetProp().skillname is null)
                continue;
            if (item.Value.GetProp().skillname.Contains("OpenBook"))
            {
                contains.Add(item.Value.propId, item.Value);
            }
        }
        foreach (var item in BagItemBases)
        {
            // A book counts as held only when a held prop's propId equals its config key; every
            // other book is shown grey and cannot be opened.
            item.Value.SetView(books[item.Key], contains.ContainsKey(item.Key));

        }

    }





}
