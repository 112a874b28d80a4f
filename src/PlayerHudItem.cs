/*
 * Shows one character's HUD entry: face, HP and AP bars, job icon with tip, and level. It wires
 * three click paths. Two recovery buttons open the recovery screen for that character, and
 * clicking the face opens the team screen with the character selected. Hovering broadcasts a
 * tip-enter message, and the recovery screen marks the icon with a looping shine. Only one shine
 * exists at a time across all entries, because it is held in a static field.
 */
using Coffee.UIEffects;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerHudItem : ItemInterator<CharacterData>
{
    public Button recovyButton;
    public Image hp;
    public Image ap;
    public Image job;
    public Text level;
    /// <summary>
    /// Shared by every HUD item, so starting a recovery on one entry removes the shine from any
    /// other.
    /// </summary>
    public static UIShiny Shiny;
    public bool isInBattle;
    public Button recory2;

    public override void OnValueChanged(CharacterData value)
    {
        data.Value = value;
        icon.sprite = value.GetFaceView();
        // Listeners are cleared before adding, so repeated value changes do not stack several
        // callbacks on one click.
        recovyButton.onClick.RemoveAllListeners();
        recovyButton.onClick?.AddListener(() =>
        {
            UseProp(value);
        });
        recory2.onClick.RemoveAllListeners();
        recory2.onClick?.AddListener(() =>
        {
            UseProp(value);
        });
        // The face icon gets a `Button` component on first use. Later calls reuse the existing
        // one.
        Button icon2 = icon.GetComponent<Button>();
        if (icon2 == null)
        {
            icon2 = icon.gameObject.AddComponent<Button>();
        }
        icon2.onClick.RemoveAllListeners();
        icon2.onClick.AddListener(() =>
        {
            // This reads `data.Value` at click time, while the recovery buttons use the `value`
            // captured when they were bound.
            FacadeMgr.gameData.currentSelectRole = data.Value;
            FacadeMgr.uiMgr.OpenUI(SystemType.Team);
        });
        hp.fillAmount = value.battleInfo.Hprate;
        ap.fillAmount = value.battleInfo.Aprate;
        job.sprite = value.GetJobIcon();
        Utility.Instance.SetJobTip(job.gameObject, value.battleInfo.job);
        level.text = value.battleInfo.level.ToString();
        gameObject.SetActive(true);
    }

   

    private void UseProp(CharacterData value)
    {
        if (Shiny!=null)
        {
            Destroy(Shiny);
        }
        // No second shine is added if the icon already carries one.
        if (icon.GetComponent<UIShiny>() == null)
        {
            Shiny = icon.gameObject.AddComponent<UIShiny>();
            Shiny.effectPlayer.loop = true;
            Shiny.effectPlayer.play = true;
        }
        FacadeMgr.uiMgr.OpenUI(SystemType.RecoverySystem, value, isInBattle);
        // Broadcasting tip exit closes any hover tip before the recovery screen takes over.
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // The tips prefab is created on demand the first time no tip instance exists, before any
        // tip message is sent.
        if (PropTips.Instance==null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas, false);
        }
        if (data == null)
        {
            return;
        }
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position, true);
    }
}
