/*
 * A single pick card. StartRotation flips it face-down and gathers it at center, then reorders
 * siblings a random number of times. It then moves to a random free point from PickWaySystem and
 * only afterwards accepts clicks. A click is broadcast to all cards; the one with the matching id
 * flips face-up, flies to center, grows and fades, then broadcasts OnWayCardClickFinished and
 * sends an event named after its PickRateType. Every other card drops 100 units and fades out.
 * Raycasts are blocked whenever the card is animating.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WayCard : MonoBehaviour, IPointerClickHandler
{
    public int id;
    public GameObject View;
    public Sprite ForntSprite;
    public Sprite BgSprite;
    public Image bg;
    public Image coreView;
    public Text cardName;
    private Transform center;
    private PickConfig _pickConfig;
    private CanvasGroup cg;

    private void Awake()
    {
        // cg is fetched once; the card starts non-clickable and fades its alpha to 1 over half a
        // second.
        if (!cg)
        {
            cg = gameObject.GetComponent<CanvasGroup>();
            cg.blocksRaycasts = false;
            cg.DOFade(1, .5f);
        }

        // Every card listens, so one click reaches all cards; OnDestroy removes this listener.
        FacadeMgr.AddMessage(Commands.OnWayCardClick, this, OnWayPointClick);
    }


    void OnWayPointClick(params object[] parms)
    {
        // Ids come from each card's position in PickWaySystem's list, so only the clicked card
        // matches.
        if ((parms[0] as WayCard).id == id)
        {
            Clicked();
            return;
        }

        UnClicked();
    }

    void UnClicked()
    {
        // This card drops out and can no longer be clicked.
        cg.blocksRaycasts = false;
        transform.DOMoveY(transform.position.y - 100, 1);
        cg.DOFade(0, .5f);
    }

    void Clicked()
    {
        cg.blocksRaycasts = false;
        var seq = DOTween.Sequence();
        // The face is swapped while the card is edge-on at 90 degrees, so the change isn't seen.
        seq.Append(transform.DORotate(new Vector3(0, 90, 0), 0.2f));
        seq.AppendCallback(ChangeToCardFornt);
        seq.Append(transform.DORotate(new Vector3(0, 0, 0), 0.2f));
        seq.Append(transform.DOMove(center.position, 0.2f));
        seq.Append(transform.DOScale(2, 0.2f));
        seq.Append(cg.DOFade(0, 0.2f));
        seq.AppendCallback(() =>
        {
            FacadeMgr.BoardMessage(Commands.OnWayCardClickFinished, this, _pickConfig);
            // The event name is the enum member's name, for example the text of the picked
            // PickRateType.
            FacadeMgr.eventMgr.SendEvent(_pickConfig.PickRateType.ToString());
        });
        seq.PlayForward();
    }

    public void SetView(PickConfig pickConfig, Transform center, int id)
    {
        this.id = id;
        coreView.sprite = pickConfig.sprite;
        cardName.text = Localization.Get(pickConfig.text);
        this.center = center;
        this._pickConfig = pickConfig;
        View.SetActive(true);
        // Stays non-clickable until StartRotation's final step enables raycasts.
        cg.blocksRaycasts = false;
    }


    void ChangeToCardBack()
    {
        bg.sprite = BgSprite;
        View.SetActive(false);
    }

    void ChangeToCardFornt()
    {
        bg.sprite = ForntSprite;
        View.SetActive(true);
    }

    public void StartRotation()
    {
        var seq = DOTween.Sequence();
        seq.AppendInterval(2f);
        seq.Append(transform.DORotate(new Vector3(0, 90, 0), 0.2f));
        seq.AppendCallback(ChangeToCardBack);
        seq.Append(transform.DORotate(new Vector3(0, 0, 0), 0.2f));
        seq.AppendInterval(0.3f);
        seq.Append(transform.DOMove(center.position, 0.2f));
        // Repeats the reorder step as many times as this roll gives, each step waiting 0.1
        // seconds.
        for (var i = Utility.RollIndex(1, 3); i > 0; i--)
        {
            seq.AppendInterval(0.1f);
            seq.AppendCallback(() =>
            {
                // Moves this card to a random sibling index, changing which gathered card draws on
                // top.
                transform.SetSiblingIndex(Utility.RollIndex(3, transform.parent.childCount));
            });
        }

        seq.AppendInterval(0.2f);
        // PickAWayPoint runs while the sequence is built, not when the move plays, so each card
        // claims its target point at once.
        seq.Append(transform.DOMove(PickWaySystem.PickAWayPoint(), 0.2f));
        seq.AppendInterval(0.2f);
        seq.AppendCallback(() =>
        {
            // The card becomes clickable only after it has settled on its point.
            cg.blocksRaycasts = true;
        });
        seq.PlayForward();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.OnWayCardClick, this, this);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnWayCardClick,this);
    }
}
