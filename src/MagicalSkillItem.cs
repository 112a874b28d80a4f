/*
 * Skill view used in the upgrade area. Binding to a reactive skill hides the item for null;
 * otherwise it fills the icon, the job head picture, the level, the exp text and a fill bar of
 * progress within the current level. Hover does nothing.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using Coffee.UIEffects;


public class MagicalSkillItem : ItemBase<EquipData>
{
    public Image HeadIcon;
    public Image expFill;
    public Text Lv;
    public Text exp;
    public override void OnPointerEnter(PointerEventData eventData)
    {

    }

    public override void OnPointerExit(PointerEventData eventData)
    {

    }

    public override void SetView(ReactiveProperty<EquipData> slot)
    {
        data = slot;
        data.Subscribe(value =>
        {
            gameObject.SetActive(value != null);
            if (value == null)
                return;
            Quality.gameObject.SetActive(false);
            num.gameObject.SetActive(false);

            var prop = value.GetProp();

            icon.sprite = SpriteCollection.Get(prop.ImageID, prop);
            // The Quality image is hidden above but is still tinted by level through
            // ChangeSlotColor.
            Quality.color = ChangeSlotColor(value.Lv);
            HeadIcon.sprite = SpriteCollection.Get(FacadeMgr.gameData.jobTypes[value.GetSkillGroup().Type].headPic, prop);
            Lv.text = value.Lv.ToString();
            int next, current;
            int maxLevel = value.GetProp().GetCurrentLevel(value.Exp, out current, out next);
            // Format args: {0} level, {1} maxLevel minus level, {2} maxLevel, {3} total Exp.
            exp.text = string.Format(Localization.Get(90119) + "Exp:{2}/{3}", value.Lv, maxLevel - value.Lv, maxLevel, value.Exp);
            // Fill is (Exp - current) / (next - current). For example, current 100, next 200 and
            // Exp 150 give 0.5.
            expFill.fillAmount = (value.Exp - current) * 1.0f / (next - current);
        }).AddTo(this);
    }
}
