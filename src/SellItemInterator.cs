/*
 * Sell list entry that shows an equip's icon, count and sell price. It also carries a "remove"
 * overlay that is toggled through the delete reactive flag. The overlay, its count text and the
 * price text are created on the first SetView and reused afterwards. OnValueChanged handles later
 * data updates, hiding the entry when the value is null.
 */
using MOBA;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class SellItemInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip
	, IShowQualityTip
{
    PropConfig pc;
    GameObject sellAmountShow;
    public ReactiveProperty<bool> delete;
    GameObject wantDelete;
    public void ActiveText(bool flag)
    {
        soulAmount.gameObject.SetActive(flag);
    }
    public Text removeText;
    Text soulAmount;
    public override void SetView(EquipData value)
    {
        base.SetView(value);
        // A null value hides the entry and skips all view creation below.
        if (value == null)
		{
            HideInterator();
            return;
        }
        pc = value.GetProp();
        if (wantDelete == null)
        {
            wantDelete = ResourceMgr.CreateUIPrefab("BagInteratorSystem/remove", transform);
        }
        if (delete == null)
        {
            delete = new ReactiveProperty<bool>();
            // The overlay's visibility follows delete from here on. Subscribing also applies the
            // current value (false) at once.
            delete.Subscribe(v =>
            {
                wantDelete.SetActive(v);
            }).AddTo(this);
        }
        if (removeText == null)
        {
            removeText = wantDelete.transform.FindChild<Text>("num");
        }
        removeText.text = value.num.ToString();
        if (soulAmount == null)
        {
            soulAmount = ResourceMgr.CreateUIPrefab("SoulAmount", transform).GetComponent<Text>();
        }
        soulAmount.color = ColorMgr.GetCurrencyColor(pc.costCurrentType);
        // Silver-priced props show half of buyPrice. Every other currency shows buyPrice
        // unchanged.
        soulAmount.text = pc.costCurrentType == PropConfig.CurrencyType.sliver ? (pc.buyPrice / 2).ToString() : pc.buyPrice.ToString();
        num.text = data.Value.num.ToString();
    }
    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();
        icon.sprite = pc.Icon;
        num.text = value.num.ToString();
        ShowInterator();
    }
}
