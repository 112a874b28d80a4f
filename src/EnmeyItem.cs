/*
 * A list entry for one character in the book. Awake adds a Button whose click calls Click, which
 * broadcasts ShowEnemyBookInfo with the item's CharacterData and marks the item with a selecting
 * child. SetView loads the character, greys the item when it is not owned, and fills in name, job,
 * face and quality colour. Pointer enter and exit broadcast tip messages for the same data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EnmeyItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Coffee.UIEffects.UIEffect effect;

    private Button btn;

    public Image icon;

    protected CharacterData data;
    private Image quality;

    /// <summary>
    /// Looks up the child named quality on first access and keeps it for later calls.
    /// </summary>
    private Image Quality
    {
        get
        {
            if (quality == null)
            {
                quality = Utility.FindChild<Image>(transform, "quality");
            }
            return quality;
        }
    }

    void Awake()
    {
        effect = GetComponent<Coffee.UIEffects.UIEffect>();
        btn = gameObject.AddComponent<Button>();

        btn.onClick.RemoveAllListeners();

        btn.onClick.AddListener(() =>
        {
            Click();
        });
    }
    public void Click()
    {
        FacadeMgr.BoardMessage(Commands.ShowEnemyBookInfo, this, data);

        Utility.CreateSelecting(transform, "selecting");
    }

    public Image job;

    bool has;
    public void SetView(long charid, bool has)
    {
        data = CharacterData.GetCharacter(charid);
        this.has = has;
        // effect is fetched in Awake, so SetView must run after Awake; has true shows full colour
        // and false shows Grayscale.
        effect.effectMode = has ? Coffee.UIEffects.EffectMode.None : Coffee.UIEffects.EffectMode.Grayscale;
        // The icon falls back from a child named Icon, to one named icon, to this object's own
        // Image.
        if (icon == null)
        {
            icon = Utility.FindChild<Image>(transform, "Icon");
            if (icon == null)
            {
                icon = Utility.FindChild<Image>(transform, "icon");
            }
            if (icon == null)
            {
                icon = GetComponent<Image>();
            }

        }

        if (job == null)
        {
            job = Utility.FindChild<Image>(transform, "job");
        }

        Utility.FindChild<Text>(transform, "nameText").text = data.Name;

        if (job != null)
        {
            job.sprite = data.GetJobIcon();
        }


        icon.sprite = data.GetFaceIcon();

        Quality.color = ColorMgr.GetJobType(data.battleInfo.job);
    }

    #region 物品说明
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The tip prefab is created under the UI canvas if no PropTips instance exists, even
        // before the null data check.
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        if (data == null)
            return;
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data, (Vector2)transform.position);
        Utility.CreateSelectArrowing(transform, "SelectArrow");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
    #endregion
}
