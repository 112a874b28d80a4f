/*
 * A clickable player unit. It always uses a green outline that starts hidden and swaps the cursor
 * while hovered. After 1.2 seconds of hover, measured in unscaled time, it broadcasts a tip. A
 * right-click makes the controlled player move to this object and attack it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IClickPlayer : IClickObject
{
	protected override void OnStart()
	{
		// Set before base.OnStart so the base class actually builds the outline.
		this.useOutLine = true;
		base.OnStart();
	}

	public override void OnOutlineShow()
	{
		this._outlinable.OutlineParameters.Color = Color.green;
		this._outlinable.OutlineParameters.Enabled = false;
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		Cursor.SetCursor(Utility.Instance.Self, Vector2.zero, CursorMode.Auto);
		this.wantShow = true;
		this.hoverTime = 0f;
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		Cursor.SetCursor(Utility.Instance.Normal, Vector2.zero, CursorMode.Auto);
		this.wantShow = false;
		this.hoverTime = 0f;
		FacadeMgr.BoardMessage(Commands.TipObjExit, this, new object[]
		{
			this
		});
		// Reset so the next hover can show the tip again.
		this.isshowed = false;
	}

	private void Update()
	{
		if (this.wantShow)
		{
			// Unscaled time lets the hover timer run while the game's time scale is 0.
			this.hoverTime += Time.unscaledDeltaTime;
			if (this.hoverTime >= 1.2f && !this.isshowed)
			{
				FacadeMgr.BoardMessage(Commands.TipObjEnter, this, new object[]
				{
					base.GetComponent<CharacterBattleCtrl>(),
					RectTransformUtility.WorldToScreenPoint(Camera.main, base.transform.position)
				});
				this.isshowed = true;
			}
		}
	}

	public override void OnRightClick(PointerEventData eventData)
	{
		base.OnRightClick(eventData);
		CharacterBattleCtrl value = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
		if (value.isDead)
		{
			return;
		}
		value.SetTarget(base.gameObject);
		value.behaviourType = PlayerBehaviourType.MoveToPlayer;
		// Read after SetTarget so the click effect lands on the new target position.
		value.lastPressPoint = value.targetPos;
		value.WantAttack = true;
		// The click effect is removed automatically after 1.5 seconds.
		Object.Destroy(ResourceMgr.CreateObj("Effects/" + MessageEnum.鼠标点击.ToString(), value.lastPressPoint), 1.5f);
	}

	private bool wantShow;

	private float hoverTime;

	private bool isshowed;
}
