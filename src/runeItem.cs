/*
 * Shows one rune prop icon: green with the UIEffect on when the player holds at least one of that
 * prop, red with it off otherwise. Hovering broadcasts TipObjEnter with the prop and position, and
 * leaving broadcasts TipObjExit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RuneItem:MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
{
 
    public Image img;
    public PropConfig pc;
    public Coffee.UIEffects.UIEffect uiEffect;
    Color no;
    Color has;
    private void Awake()
    {
        uiEffect = GetComponent<Coffee.UIEffects.UIEffect>();
        no = Color.red;
        has = Color.green;
    }
    public void SetData(PropConfig pc)
    {
        this.pc = pc;
        img.sprite = pc.Icon;
        uiEffect.enabled=FacadeMgr.gameData.ContainProp(this.pc.Id, 1);
        img.color = uiEffect.enabled ? has : no;
    }

    /// <summary>
    /// Checks ownership again on each enable, since it may change while hidden. Skipped until
    /// SetData has given a prop.
    /// </summary>
    private void OnEnable()
    {
        if (pc != null) {
            uiEffect.enabled = FacadeMgr.gameData.ContainProp(this.pc.Id, 1);
            img.color = uiEffect.enabled ? has : no;
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, pc, (Vector2)this.transform.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
