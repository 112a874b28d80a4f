/*
 * Defines helper views that draw marks over an item entry's transform: god-skill icon, level text,
 * enchant icon, quality tint, owner face and soul amount. Each derives from TransformTip, which
 * stores the target transform, the EquipData and its PropConfig. SetSmartTipView must run first,
 * because the lazy properties create or find their element under the stored transform. Subclasses
 * call the base method, then fill, show or hide their element from the resolved PropConfig.
 * ShowMarks and HideMarks toggle the element's active state without looking at the data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base that caches the target transform and item data; pc is null whenever the data is null, and
/// subclasses use that as their no-item test.
/// </summary>
public abstract class TransformTip : ISmartTip
{
    protected Transform _transform;
    protected PropConfig pc;
    protected EquipData data;
    public abstract void ShowMarks();

    public abstract void HideMarks();

    public virtual void SetSmartTipView(EquipData dataValue, Transform transform)
    {
        _transform = transform;
        data = dataValue;
        if(dataValue != null)
        {
            pc = data.GetProp();
        }
        else
        {
            pc = null;
        }

    }
}

public class IShowGodView : TransformTip, IShowGodTip, IMarkTip
{
    Image god;

    /// <summary>
    /// The IsGod prefab is instantiated under the transform stored at first access and reused
    /// afterwards, even if a later call stores a different transform.
    /// </summary>
    public Image isGod
    {
        get
        {
            if (god == null)
            {
                god = ResourceMgr.CreateUIPrefab("IsGod", _transform).GetComponent<Image>();
            }
            return god;
        }
    }

    public override void SetSmartTipView(EquipData dataValue, Transform transform)
    {
        base.SetSmartTipView(dataValue, transform);
        if(pc == null) {
            isGod.gameObject.SetActive(false);
            return;
        }
        // Example: a non-god prop ends hidden; a god prop without a skill group config ends
        // hidden; a god prop with one shows that group's icon.
        isGod.gameObject.SetActive(pc.isGodProp);
        if (pc.isGodProp)
        {
            if(pc.GetSkillGroupConfig() == null)
            {
                isGod.gameObject.SetActive(false);
                return;
            }
            isGod.sprite = pc.GetSkillGroupConfig().GetIcon();
        }
    }

    public override void ShowMarks()
    {
        isGod.gameObject.SetActive(true);
    }

    public override void HideMarks()
    {
        isGod.gameObject.SetActive(false);
    }
}

public class IShowLevelView : TransformTip, IShowLevelTip, IMarkTip
{
    Text lv;

    public Text Lv
    {
        get
        {
            if (lv == null)
            {
                lv = ResourceMgr.CreateUIPrefab("skillLv", _transform).GetComponent<Text>();
            }
            return lv;
        }
    }

    public override void SetSmartTipView(EquipData dataValue, Transform transform)
    {
        base.SetSmartTipView(dataValue, transform);
        if (pc == null)
        {
            Lv.gameObject.SetActive(false);
            return;
        }
        // Level text shows for PropFuc.技能 and for every PropFuc value at or after 符文 in enum
        // order; any other function hides it.
        if (pc.propfuc == GameTypes.PropFuc.技能 || pc.propfuc >= GameTypes.PropFuc.符文)
        {
            Lv.text = dataValue.Lv.ToString();
            Lv.gameObject.SetActive(true);
        }
        else
        {
            Lv.gameObject.SetActive(false);
        }
    }

    public override void ShowMarks()
    {
        Lv.gameObject.SetActive(true);
    }

    public override void HideMarks()
    {
        Lv.gameObject.SetActive(false);
    }
}

public class IShowEnchantView : TransformTip, IShowEnchantTip, IMarkTip
{
    Image enchanted;

    public Image isEnchanted
    {
        get
        {
            if (enchanted == null)
            {
                enchanted = ResourceMgr.CreateUIPrefab("IsEnchant", _transform).GetComponent<Image>();
            }
            return enchanted;
        }
    }

    public override void SetSmartTipView(EquipData dataValue, Transform transform)
    {
        base.SetSmartTipView(dataValue, transform);
        if (pc == null)
        {
            isEnchanted.gameObject.SetActive(false);
            return;
        }

        // An enchantId of 0 means no enchantment: the mark is hidden and no skill icon is looked
        // up.
        isEnchanted.gameObject.SetActive(dataValue.enchantId != 0);
        if (dataValue.enchantId != 0)
        {
            isEnchanted.sprite = dataValue.GetEnchangeSkill().GetIcon();
        }
    }

    public override void ShowMarks()
    {
        isEnchanted.gameObject.SetActive(true);

    }

    public override void HideMarks()
    {
        isEnchanted.gameObject.SetActive(false);

    }
}

public class IShowQualityView : TransformTip, IShowQualityTip, IMarkTip
{
    Image quality;
    /// <summary>
    /// Unlike the other views, this finds an existing child named quality instead of creating a
    /// prefab, and with no item it resets the tint to white instead of hiding it.
    /// </summary>
    Image Quality
    {
        get
        {
            if (quality == null)
            {
                quality = Utility.FindChild<Image>(_transform, "quality");
            }
            return quality;
        }
    }

    public override void SetSmartTipView(EquipData dataValue, Transform transform)
    {
        base.SetSmartTipView(dataValue, transform);
        if (pc == null)
        {
            Quality.color = Color.white;
            return;
        }
        Quality.color = pc.GetQualityColor();
    }

    public override void ShowMarks()
    {
        Quality.gameObject.SetActive(true);

    }

    public override void HideMarks()
    {
        Quality.gameObject.SetActive(false);

    }
}

public class IShowFaceView : TransformTip, IShowFaceTip, IMarkTip
{
    protected Image faceEquip;
    public Image FaceEquip
    {
        get
        {
            if (faceEquip == null)
            {
                faceEquip = ResourceMgr.CreateUIPrefab("char", _transform).GetComponent<Image>();
            }
            return faceEquip;
        }
    }

    public override void SetSmartTipView(EquipData dataValue, Transform transform)
    {
        base.SetSmartTipView(dataValue, transform);
        if (pc == null)
        {
            FaceEquip.gameObject.SetActive(false);
            return;
        }
        // An ownerId of 0 means no owner: the face sprite is left unchanged and the mark is
        // hidden.
        if (data.ownerId != 0)
        {
            FaceEquip.sprite = FacadeMgr.gameData.GetCharacterData(data.ownerId).GetFaceIcon();
        }
        if (FaceEquip != null)
        {
            FaceEquip.gameObject.SetActive(data.ownerId != 0);
        }
    }

    public override void ShowMarks()
    {
        FaceEquip.gameObject.SetActive(true);
    }

    public override void HideMarks()
    {
        FaceEquip.gameObject.SetActive(false);
    }
}


public class IShowSoulAmountView : TransformTip, IShowSoulAmount, IMarkTip
{
    Text soulAmount;

    Text SoulAmount
    {
        get
        {
            if(soulAmount == null)
            {
                // The colour is set once, when the label is created, from the SkillPoint currency
                // colour.
                soulAmount = ResourceMgr.CreateUIPrefab("SoulAmount", _transform).GetComponent<Text>();
                soulAmount.color = ColorMgr.GetCurrencyColor(GameTypes.CurrencyType.SkillPoint);
            }
            return soulAmount;
        }
    }
    public override void SetSmartTipView(EquipData dataValue, Transform transform)
    {
        base.SetSmartTipView(dataValue, transform);
        // With no item this returns without touching the label, so earlier text stays as it was.
        if (pc == null)
        {
            return;
        }
        SoulAmount.text = dataValue.GetSkillRestractAmount().ToString();
    }

    public override void ShowMarks()
    {
        SoulAmount.gameObject.SetActive(true);
    }

    public override void HideMarks()
    {
        SoulAmount.gameObject.SetActive(false);
    }
}
