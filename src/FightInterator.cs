/*
 * Drives one lineup slot button. Awake binds the child widgets, opens the character selector on
 * click, and subscribes to either team slot index or the single-fight slot, so the face, level and
 * job icon follow the stored character id, where -1 means empty. Each change plays a sound and
 * broadcasts a replace or changed message plus TipObjExit. The Close button clears the slot only
 * while at least two team slots are filled. Hovering a filled slot raises a tip, and leaving it
 * hides the tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using UniRx;

public class FightInterator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public Sprite defaultSprite;
    public Image icon;
	public Text levelText;
	public ShowFightType showFightType;
	public int index;
	public Image camp;
	public CharacterData characterData;
	public Button removeOnfightBtn;
    private void Awake()
    {

		icon = Utility.FindChild<Image>(transform, "faceIcon");
         levelText = Utility.FindChild<Text>(transform, "lv");
		camp = Utility.FindChild<Image>(transform, "Job");

		Button btn = GetComponent<Button>();
		removeOnfightBtn = Utility.FindChild<Button>(transform, "Close");

		btn.onClick.AddListener(() =>
		{
			FacadeMgr.uiMgr.OpenUI(SystemType.CharacterSelector, showFightType, index);
			SoundManager.Create2DAudio("Click", false);
		});

        // The placeholder sprite is captured before subscribing, so an empty slot (-1) can restore
        // the prefab's original sprite.
        defaultSprite = icon.sprite;
        if (showFightType == ShowFightType.TeamFightType)
        {
            // A UniRx ReactiveProperty emits its current value on subscribe, so the slot is drawn
            // once during Awake. AddTo ties disposal of the subscription to this component.
            FacadeMgr.gameData.onfightDatas[index].Subscribe(Value => {
                if (Value != -1)
                {
                    characterData = FacadeMgr.gameData.GetCharacterData(Value);
                    icon.sprite = characterData.GetFaceIcon();
                    levelText.text = characterData.battleInfo.level.ToString();
                    camp.gameObject.SetActive(true);
                    // The job icon path uses the job enum's integer value, so job 3 loads
                    // Sprites/Icons/jobs/3.
                    camp.sprite = ResourceMgr.Load<Sprite>("Sprites/Icons/jobs/" + ((int)characterData.battleInfo.job));
                }
                else
                {
                    characterData = null;

                    icon.sprite = defaultSprite;
                    levelText.text = "";
                    camp.gameObject.SetActive(false);

                }
                SoundManager.Create2DAudio("Onfight", false);
                FacadeMgr.BoardMessage(Commands.CharacterOnFightReplace, this);
                FacadeMgr.BoardMessage(Commands.TipObjExit, this);

            }).AddTo(this);
        }
        else if (showFightType == ShowFightType.SingleFightType){
            FacadeMgr.gameData.sigleFight.Subscribe(Value => {
                if (Value!=-1)
                {
                    characterData = FacadeMgr.gameData.GetCharacterData(Value);
                    icon.sprite = characterData.GetFaceIcon();
                    levelText.text = characterData.battleInfo.level.ToString();
                    camp.sprite = ResourceMgr.Load<Sprite>("Sprites/Icons/jobs/" + ((int)characterData.battleInfo.job));
                    camp.gameObject.SetActive(true);
                }
                else
                {
                    characterData = null;

                    icon.sprite = defaultSprite;
                    levelText.text = "";
                    camp.gameObject.SetActive(false);

                }
                SoundManager.Create2DAudio("Onfight", false);
                FacadeMgr.BoardMessage(Commands.SingleFightCharacterChanged, this);
                FacadeMgr.BoardMessage(Commands.TipObjExit, this);

            }).AddTo(this);
        }

		if (removeOnfightBtn != null)
		{
			removeOnfightBtn.onClick.AddListener(() =>
			{
				// Counts the filled team slots. With 3 filled, the click clears this slot; with
				// only 1 filled, the localized pop message is shown instead, so this button cannot
				// empty the lineup.
				int count = 0;
				if (FacadeMgr.gameData != null && FacadeMgr.gameData.onfightDatas != null)
				{
					foreach (var item in FacadeMgr.gameData.onfightDatas)
					{
						if (item != null && item.Value != -1)
						{
							count++;
						}
					}
					if (count >= 2)
					{
						FacadeMgr.gameData.onfightDatas[index].Value = -1;
					}
					else
					{
						FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(1000361));
					}

				}
			});
		}

    }

	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		// Empty slots show no tip.
		if (characterData == null)
			return;


		// The tips prefab is created under the UI canvas the first time it is needed, when no
		// PropTips instance exists yet.
		if (PropTips.Instance == null)
		{
			ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
		}

		Utility.CreateSelectArrowing(transform, "SelectArrow");
        // Sends the character and this slot's world position as a Vector2, which the tip can
        // anchor to.
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, characterData, (Vector2)transform.position, true);
	}

	public virtual void OnPointerExit(PointerEventData eventData)
	{
		Utility.HideSelectArrowing();
		FacadeMgr.BoardMessage(Commands.TipObjExit, this);
	}


}
