/*
 * Shows one enemy card from its CardData: name, artwork, four edge values and quality color.
 * SetData, or a direct write to cardData, refreshes the view. A click broadcasts PickCard with the
 * data and this object, and hovering raises the prop tip for the card's prop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using UniRx;

public class PickEnemyCard : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Image cardFace;
    private TextMeshProUGUI nameText;
    private Button btn;
    public ReactiveProperty<CardData> cardData;
    private Text upText;
    private Text rightText;
    private Text downText;
    private Text leftText;
    private Image quality;
    public void SetData(CardData data)
    {
        cardData.Value = data;
    }


    void Awake()
    {
        cardData = new ReactiveProperty<CardData>(null);
        // Child parts are found by fixed names, so the prefab must hold children named face, name,
        // Up, Right, Down, Left and quality.
        cardFace = Utility.FindChild<Image>(transform, "face");
        btn = GetComponent<Button>();
        // The face image becomes the button's target graphic, so the face shows the press states.
        btn.targetGraphic = cardFace;
        nameText = Utility.FindChild<TextMeshProUGUI>(transform, "name");
        upText = Utility.FindChild<Text>(transform, "Up");
        rightText = Utility.FindChild<Text>(transform, "Right");
        downText = Utility.FindChild<Text>(transform, "Down");
        leftText = Utility.FindChild<Text>(transform, "Left");
        quality = Utility.FindChild<Image>(transform, "quality");
        cardData.Subscribe(value =>
        {
            if (value != null)
            {
                OnValueChange(value);
            }
        }).AddTo(this);
        btn.OnClickAsObservable().Subscribe(x =>
        {
            if (cardData.Value != null)
            {
                FacadeMgr.BoardMessage(Commands.PickCard, this, cardData.Value, gameObject);
            }
        }).AddTo(this);
    }

    private void OnValueChange(CardData value)
    {
        if (value != null)
        {
            bool useOutlink;
            nameText.text = value.egName;
            cardFace.sprite = ResourceMgr.LoadSpriteFromOutPath(1, value.spriteIcon, out useOutlink);
            upText.text = Utility.FormatPower(value.powerUp);
            rightText.text = Utility.FormatPower(value.powerRight);
            downText.text = Utility.FormatPower(value.powerDown);
            leftText.text = Utility.FormatPower(value.powerLeft);
            // The quality color comes from the prop config looked up by the card's propId.
            quality.color = ConfigInfo.GetProp(cardData.Value.propId).GetQualityColor();
        }
    }

    #region 卡片提示

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        // The tip panel is created even when no card is set; the tip itself is sent only for a
        // card whose prop is found in the config.
        if (cardData == null || cardData.Value == null)
            return;
        var p = ConfigInfo.GetProp(cardData.Value.propId);
        if (p!=null)
        {
            Utility.CreateSelectArrowing(transform, "SelectArrow");
            FacadeMgr.BoardMessage(Commands.TipObjEnter, this, p, (Vector2)transform.position);
        }
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
    #endregion
}
