/*
 * Shows one character as a face icon with a job badge and a job-coloured frame, greyed out when
 * not held. It reports pointer enter and exit through FacadeMgr messages so a shared tip panel can
 * show the character's data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Coffee.UIEffects;

// 物品对象基类
public class CharacterItem : MonoBehaviour,
        IPointerExitHandler,
        IPointerEnterHandler
{
    protected CharacterData data;
    public UIEffect effect;

    private Button btn;
    public Image icon;
    private Image quality;
    public Image job;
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
        btn = gameObject.AddComponent<Button>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { Click(); });

    }

    void Click()
    {
       
    }

    public void SetView(long charid, bool has)
    {
        // The character is fetched by id on each call, and the result must be non-null because the
        // job icon, job tip, face and frame colour all read from it.
        this.data = CharacterData.GetCharacter(charid);
        this.has = has;
        if (has)
        {
            effect.effectMode = EffectMode.None;
        }
        else
        {
            effect.effectMode = EffectMode.Grayscale;
        }

        // Same fallback as for books: a child named "Icon", then "icon", then this object's Image;
        // here only the root UIEffect is greyed, not the icon's own.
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

        if (job == null)
        {
            job = transform.FindChild<Image>("job");
        }

        job.sprite = data.GetJobIcon();
        Utility.Instance.SetJobTip(job.gameObject, data.battleInfo.job);


        icon.sprite = data.GetFaceIcon();

        Quality.color = ColorMgr.GetJobType(data.battleInfo.job); ;

    }

    //设置tips上的数据
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // The tip panel is created on demand when no PropTips instance exists; TipObjEnter then
        // carries this item, its character data and its screen position.
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas, false);

        transform.CreateSelectArrowing("SelectArrow");

        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data, (Vector2)transform.position);

    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        Utility.HideSelectArrowing();
    }
}
