/*
 * Pointer handlers for enemy characters. Hovering switches to the attack cursor, broadcasts the
 * enemy's melodesId text when it is nonzero, and records the enemy in CurrentHoverEnemy. After 1.2
 * unscaled seconds it broadcasts a tooltip once. Leaving undoes these steps, and right-click sends
 * the controlled player to attack unless that player is dead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IClickEnemy : IClickObject
{
    protected override void OnStart()
    {
        useOutLine = true;
        base.OnStart();
    }

    public override void OnOutlineShow()
    {
        _outlinable.OutlineParameters.Color=Color.red;
        _outlinable.OutlineParameters.Enabled = false;
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        Cursor.SetCursor(Utility.Instance.Attack, Vector2.zero, CursorMode.Auto);
        wantShow = true;
        hoverTime = 0;
        var s = GetComponent<CharacterBattleCtrl>().charData.melodesId;
        if (s!=0)
        {
            var str = Localization.Get(s);
            
            FacadeMgr.BoardMessage(Commands.OnMeloMessage, this, str);
        }
        CurrentHoverEnemy = gameObject;
    }

    /// <summary>
    /// Shared by all instances; set on pointer enter and cleared to null on exit.
    /// </summary>
    public static GameObject CurrentHoverEnemy;

    bool wantShow;
    float hoverTime;
    bool isshowed;
    void Update()
    {
        if (wantShow)
        {
            // Unscaled time keeps the 1.2 second hover delay running when timeScale is slowed or
            // 0.
            hoverTime += Time.unscaledDeltaTime;
            if (hoverTime>= 1.2f&&!isshowed)
            {
                FacadeMgr.BoardMessage(Commands.TipObjEnter, this, GetComponent<CharacterBattleCtrl>(), RectTransformUtility.WorldToScreenPoint(Camera.main, this.transform.position));
                // isshowed stops the tip from being rebroadcast every frame until exit resets it.
                isshowed = true;
            }
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        Cursor.SetCursor(Utility.Instance.Normal, Vector2.zero, CursorMode.Auto);
        wantShow = false;
        hoverTime = 0;
        isshowed = false;
        FacadeMgr.BoardMessage(Commands.TipObjExit, this, this);
        FacadeMgr.BoardMessage(Commands.OnExitMeloMessage, this);
        CurrentHoverEnemy = null;
    }

    public override void OnRightClick(PointerEventData eventData)
    {
        base.OnRightClick(eventData);
        var ctrlChar = SimBattle.Instance.CurCtrlPlayer.Value;
        if (ctrlChar.isDead)
        {
            return;
        }
        ctrlChar.SetTarget(gameObject);
        ctrlChar.behaviourType = PlayerBehaviourType.MoveToEnemy;
        ctrlChar.lastPressPoint = ctrlChar.targetPos;
        ctrlChar.WantAttack = true;
        // The click effect is destroyed after 1.5 seconds, and DoNavAttack then carries this enemy
        // to listeners.
        Object.Destroy(ResourceMgr.CreateObj("Effects/" + MessageEnum.鼠标点击, ctrlChar.lastPressPoint),
                                   1.5f);
        FacadeMgr.BoardMessage(Commands.DoNavAttack, this, gameObject);
    }
}
