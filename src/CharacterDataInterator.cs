/*
 * Shows a character's quality colour and face, and broadcasts tip messages while the pointer is
 * over it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterDataInterator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image quality;
    public Image face;
    public Text numText;
    public CharacterData charData;
    /// <summary>
    /// The count text is cleared rather than filled.
    /// </summary>
    public void SetConfig(long charId, int num)
    {
        charData = CharacterData.GetCharacter(charId);
        quality.color = charData.GetQualityColor();
        face.sprite = charData.GetFaceIcon();
        numText.text = "";
    }


    /// <summary>
    /// Creates the tips prefab on first use, marks this entry with an arrow and sends the character
    /// data with this entry's position.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);

        }
        Utility.CreateSelectArrowing(transform, "SelectArrow");
        FacadeMgr.BoardMessage(GameTypes.Commands.TipObjEnter, this, charData, (Vector2)transform.position,true);

    }

    /// <summary>
    /// Removes the arrow and closes the tip.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(GameTypes.Commands.TipObjExit, this);
    }
}
