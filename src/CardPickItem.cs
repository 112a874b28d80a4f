/*
 * Shows one owned card in the pick list and toggles whether it is brought into the match. Setting
 * cardData refreshes the artwork, edge values and quality color, and reads whether the card is
 * already equipped. isEquiped then shows or hides the equipped marker and a looping shine. A click
 * asks the game data to add the card and flips the mark only when that succeeds, and hovering
 * raises the shared prop tip once a card has been shown.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PonyTriad.Audio;
using Object = System.Object;
using Random = UnityEngine.Random;
using UniRx;
using Coffee.UIEffects;

public class CardPickItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image cardFace;

    public Button btn;
    /// <summary>
    /// Writing this is how a card gets shown; the subscription in Awake ignores null values.
    /// </summary>
    public ReactiveProperty<EquipData> cardData;
    public AudioClip selectCardSound;
    public ReactiveProperty<bool> isEquiped;
    public Image camp;
    public Image quality;
    private TextMeshProUGUI upText;
    private TextMeshProUGUI rightText;
    private TextMeshProUGUI downText;
    private TextMeshProUGUI leftText;
    public TextMeshProUGUI num;
    UIShiny Shiny;
    /// <summary>
    /// Stays null until a card is shown, which stops OnPointerEnter from sending tips for an empty
    /// slot.
    /// </summary>
    private CardData cardConfig;
    private GameObject isSelected;
    private PropConfig pc;
    protected IShowFaceView showEnchatView;

    void Awake()
    {
        cardData = new ReactiveProperty<EquipData>(null);
        isEquiped = new ReactiveProperty<bool>();
        upText = Utility.FindChild<TextMeshProUGUI>(transform, "Up");
        rightText = Utility.FindChild<TextMeshProUGUI>(transform, "Right");
        downText = Utility.FindChild<TextMeshProUGUI>(transform, "Down");
        leftText = Utility.FindChild<TextMeshProUGUI>(transform, "Left");
        showEnchatView = new IShowFaceView();
        cardData.Subscribe(value =>
        {
            if (value != null)
            {
                OnValueChange(value);
                isEquiped.Value = FacadeMgr.gameData.CompareCardOnEquied(cardData.Value.id);
            }
        }).AddTo(this);

        isEquiped.Subscribe((bool flag) =>
        {
            // The marker prefab and the shine component are each created once, on the first
            // change, and after that are only switched on or off.
            if (isSelected == null)
                isSelected = ResourceMgr.CreateUIPrefab("CardPickSystem/Equiped", transform);
            isSelected.SetActive(flag);
            if (Shiny == null)
            {
                Shiny = cardFace.gameObject.AddComponent<UIShiny>();
                Shiny.effectPlayer.loop = true;
                Shiny.effectPlayer.play = true;
            }
            Shiny.enabled = flag;

        }).AddTo(this);
        btn.OnClickAsObservable().Subscribe(x =>
        {
            if (cardData.Value != null)
            {
                if (FacadeMgr.gameData.AddCard(cardData.Value.id))
                {
                    // The mark flips only when AddCard reports success; otherwise a localized
                    // refusal (90618) pops up and the mark stays as it was. The select sound plays
                    // either way, even with no card.
                    isEquiped.Value = !isEquiped.Value;
                }
                else
                {
                    FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90618));
                }
            }
            AudioManager.Instance.PlaySound(selectCardSound);

        }).AddTo(this);

    }

    /// <summary>
    /// Ace shows as "A"; every other power shows its enum number, e.g. a power whose value is 7
    /// shows "7".
    /// </summary>
    string FormatPower(CardPower _power)
    {
        if (_power == CardPower.Ace)
            return "A";
        return ((int)_power).ToString("d");
    }
    public void OnValueChange(EquipData value)
    {
        if (value != null)
        {
            pc = value.GetProp();
            cardConfig = CardConfig.GetCardDataByName(pc);
            bool useOutlink;
            cardFace.sprite = ResourceMgr.LoadSpriteFromOutPath(1, cardConfig.spriteIcon, out useOutlink);
            upText.text = FormatPower(cardConfig.powerUp);
            rightText.text = FormatPower(cardConfig.powerRight);
            downText.text = FormatPower(cardConfig.powerDown);
            leftText.text = FormatPower(cardConfig.powerLeft);
            // Reads the quality from cardData.Value rather than the argument, so callers set
            // cardData first, as CardPickSystem's reset does.
            quality.color = cardData.Value.GetProp().GetQualityColor();

        }
        // Called even when value is null, so the face view always receives the current value.
        showEnchatView.SetSmartTipView(value==null?null:value, this.transform);
        
    }

    public void ResetEquip()
    {
        isEquiped.Value = false;
    }

    #region 卡片提示

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        if (cardConfig == null)
            return;
        Utility.CreateSelectArrowing(transform, "SelectArrow");
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, pc, (Vector2)transform.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
    #endregion
}
