/*
 * Shop cell for one StoreData. SetView shows the icon, quality colour, price and currency, and
 * remaining stock: unlimited entries show "∞", limited ones subtract the current map's buy history
 * from slot.num and turn grey with a sold-out mark at zero. Hovering broadcasts the tooltip and
 * scales the cell; clicking opens the amount-selection UI unless it is sold out.
 */
using Coffee.UIEffects;
using DG.Tweening;
using static GameTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public StoreData slot;
    public Image Quality;
    public Text num;

    public Image icon;
    public Text propName;
    public Text costValue;

    public Image currencyIcon;


    public GameDataMgr.BuyHistory BuyHistory;
    public bool sellOut;
    public int showNum;
    public UIEffect effect;
    public GameObject soldout;

    public void SetView(StoreData slot)
    {

        // The grey effect and sold-out marker are created lazily, so cells without them still
        // work, and both are reset on each call before stock is checked.
        if (effect == null)
        {
            effect = gameObject.AddComponent<UIEffect>();
        }
        if (soldout == null)
        {
            soldout = ResourceMgr.CreateObj("Prefabs/soldOut",transform);
        }
        soldout.SetActive(false);
        effect.effectMode = EffectMode.None;
        var prop = ConfigInfo.GetProp(slot.propId);
        BuyHistory = null;
        // 9999 is the stock value kept for unlimited entries.
        showNum = 9999;
        if (!slot.hasNum)
        {
            num.text = "∞";
            sellOut = false;
        }
        else
        {
            BuyHistory = FacadeMgr.gameData.GetBuyHistoryCurrentMap(slot.propId);
            showNum = slot.num;
            sellOut = false;
            if (BuyHistory != null)
            {
                // Stock left is slot.num minus what was bought on the current map. Example: num 5
                // with 3 bought shows 2; with 6 bought it is clamped to 0 and marked sold out.
                showNum -= BuyHistory.buynum;
                if (showNum <= 0)
                {
                    showNum = 0;
                    sellOut = true;
                    effect.effectMode = EffectMode.Grayscale;
                    soldout.SetActive(true);
                }
            }

            num.text =showNum.ToString();
        }

        icon.sprite = prop.Icon;
        Quality.color = ColorMgr.GetPropQuality(prop.quality);
        transform.localPosition = Vector3.zero;

        this.slot = slot;
        costValue.text = prop.buyPrice.ToString();
        GameTypes.ChangeCurrencyIcon(prop.costCurrentType,currencyIcon);
        
        if (propName != null)
        {
            propName.text = prop.ShowName;
            propName.color = ColorMgr.GetPropQuality(prop.quality);
        }
        
        // Rotation is reset before the punch so repeated SetView calls do not stack rotation.
        transform.DORotate(Vector3.zero, 0f);
        transform.DOPunchRotation(Vector3.up * 90, 0.4f);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, slot, eventData.position);
        this.transform.DOScale(Vector3.one * 1.1f, 0.3f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        this.transform.DOScale(Vector3.one * 1f, 0.3f);
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks on a sold-out cell are ignored.
        if (sellOut)
        {
            return;
        }

        // A fresh EquipData carrying only propId is passed with this cell to the amount-selection
        // window.
        EquipData equipData = new EquipData();
        equipData.propId = slot.propId;
        FacadeMgr.uiMgr.OpenUI(SystemType.AmountSelection, equipData,this);
    }
}
