/*
 * Abstract base for clickable scene objects. It sends left and right pointer clicks to virtual
 * handlers. When useOutLine is set, it adds an Outlinable at Start, which lights up while hovered
 * or while the game is paused. The pause handlers are registered only when that outline is
 * created, and OnDestroy unregisters them.
 */
using EPOOutline;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class IClickObject : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
	private void Start()
	{
		this.OnStart();
	}

	protected virtual void OnStart()
	{
		// useOutLine has to be true by the time Start runs, and the outline is added only once.
		if (this.useOutLine && this._outlinable == null)
		{
			this._outlinable = base.gameObject.AddComponent<Outlinable>();
			this._outlinable.AddAllChildRenderersToRenderingList(RenderersAddingMode.MeshRenderer | RenderersAddingMode.SkinnedMeshRenderer);
			// Called after the renderers have been collected, so subclasses can set colour and
			// initial visibility.
			this.OnOutlineShow();
			FacadeMgr.messageMgr.RegiseterMessage(Commands.OnEnterPause, this, new DoSomething(this.OnStartPause));
			FacadeMgr.messageMgr.RegiseterMessage(Commands.OnExitPause, this, new DoSomething(this.OnEndPause));
		}
	}

	private void OnDestroy()
	{
		FacadeMgr.messageMgr.RemoveMessageByTarget(Commands.OnEnterPause, this);
		FacadeMgr.messageMgr.RemoveMessageByTarget(Commands.OnExitPause, this);
	}

	private void OnStartPause(params object[] parms)
	{
		// TargetObjCtrl is looked up lazily on the first pause; dead targets get no pause outline.
		if (this.cbc == null)
		{
			this.cbc = base.GetComponent<TargetObjCtrl>();
		}
		if (this.cbc.isDead)
		{
			return;
		}
		this._outlinable.OutlineParameters.Enabled = true;
		// Keeps the outline on through a pointer exit while the game is paused.
		this.dirShow = true;
	}

	private void OnEndPause(params object[] parms)
	{
		// Turns the outline off even if the pointer is still hovering.
		this._outlinable.OutlineParameters.Enabled = false;
		this.dirShow = false;
	}

	public virtual void OnPointerExit(PointerEventData eventData)
	{
		if (this.useOutLine && this._outlinable != null && !this.dirShow)
		{
			this._outlinable.OutlineParameters.Enabled = false;
		}
	}

	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		if (this.useOutLine && this._outlinable)
		{
			this._outlinable.OutlineParameters.Enabled = true;
			if (this._hideOutline == null)
			{
				this._hideOutline = base.GetComponent<HideOutline>();
			}
			if (this._hideOutline != null)
			{
				// HideOutline is optional; if present, it can adjust the outline just switched on.
				this._hideOutline.HideOutlineFuc(this._outlinable);
			}
		}
	}

	public virtual void OnOutlineShow()
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		switch (eventData.button)
		{
		case PointerEventData.InputButton.Left:
			this.OnLeftClick(eventData);
			return;
		case PointerEventData.InputButton.Right:
			this.OnRightClick(eventData);
			return;
		// Buttons other than left and right are ignored.
		default:
			return;
		}
	}

	public virtual void OnRightClick(PointerEventData eventData)
	{
	}

	public virtual void OnLeftClick(PointerEventData eventData)
	{
	}

	public bool useOutLine;

	private bool dirShow;

	public TargetObjCtrl cbc;

	protected Outlinable _outlinable;

	private HideOutline _hideOutline;
}
