/*
 * Shows one of the player's own cards, looked up from its EquipData, with name, artwork, edge
 * values and quality color. Writing cardData refreshes the view, and SelectThisCard broadcasts
 * NPCPickCard with the current data.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PickMyCard : MonoBehaviour
{
    private Image cardFace;
    private TextMeshProUGUI nameText;
    private Button btn;
    public ReactiveProperty<EquipData> cardData;
    private Text upText;
    private Text rightText;
    private Text downText;
    private Text leftText;
    private Image quality;
    private CardData cardConfig;
    public void SetData(EquipData data)
    {
        cardData.Value = data;
    }


    void Awake()
    {
        cardData = new ReactiveProperty<EquipData>(null);
        cardFace = Utility.FindChild<Image>(transform, "face");
        // A Button is added to the face image at wake, so the prefab needs none there.
        btn = cardFace.gameObject.AddComponent<Button>();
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
    }

    public void SelectThisCard()
    {
        // Sends whatever cardData holds, which is null if no card was set.
        FacadeMgr.BoardMessage(Commands.NPCPickCard, this, cardData.Value);
    }

    private void OnValueChange(EquipData value)
    {
        if (value != null)
        {
            bool useOutlink;
            // The card's stats come from CardConfig, matched by the prop the EquipData points to;
            // the quality comes from the prop config by propId.
            cardConfig = CardConfig.GetCardDataByName(value.GetProp());

            nameText.text = cardConfig.egName;
            cardFace.sprite = ResourceMgr.LoadSpriteFromOutPath(1, cardConfig.spriteIcon, out useOutlink);
            upText.text = Utility.FormatPower(cardConfig.powerUp);
            rightText.text = Utility.FormatPower(cardConfig.powerRight);
            downText.text = Utility.FormatPower(cardConfig.powerDown);
            leftText.text = Utility.FormatPower(cardConfig.powerLeft);
            quality.color = ConfigInfo.GetProp(cardData.Value.propId).GetQualityColor();

        }
    }
}
