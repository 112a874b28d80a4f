/*
 * A screen-space label for a dropped prop that follows a world Transform. SetView fills in the
 * name and quality colour, stores the target, and registers the drop with AwardShowView.
 * LateUpdate then moves the label to the target's screen point each frame, and pointer events
 * broadcast tip enter and exit messages carrying the prop config.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FollowObjectUI : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
	private void Start()
	{
		// Checked only once, so LateUpdate follows the label only if a target was set before Start
		// ran.
		this._istargetNotNull = (this.target != null);
		this._camera = Camera.main;
	}

	public void GetObj()
	{
		// Acts as if the label's button had been clicked.
		this.addProp.onClick.Invoke();
	}

	public void SetView(PropConfig pc, Transform target, int num = 1)
	{
		Text text = Utility.FindChild<Text>(base.transform, "Text");
		text.text = pc.ShowName + ((num == 1) ? "" : string.Format("x {0}", num));
		text.color = ColorMgr.GetPropQuality(pc.quality);
		this.target = target;
		this.addProp = base.GetComponent<Button>();
		this.pc = pc;
		AwardShowView.AwardShow awardShow = new AwardShowView.AwardShow();
		awardShow.propId = pc.Id;
		awardShow.num = num;
		AwardShowView.Instance.AddDropCreate(awardShow);
	}

	private void LateUpdate()
	{
		if (this._istargetNotNull)
		{
			Vector3 vector = RectTransformUtility.WorldToScreenPoint(this._camera, this.target.position + this.offset);
			Transform transform = Camera.main.transform;
			Vector3 normalized = (this.target.position - transform.position).normalized;
			Vector3 normalized2 = transform.forward.normalized;
			// A non-positive dot product means the target is beside or behind the camera, so the
			// label is moved far off-screen instead of to a mirrored point.
			if (Vector3.Dot(normalized, normalized2) <= 0f)
			{
				vector = Vector3.up * 100000f;
			}
			base.transform.position = vector;
		}
	}

	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		if (PropTips.Instance == null)
		{
			// Creates the tip UI on demand before broadcasting, so the enter message has something
			// to show it.
			ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas, false);
		}
		FacadeMgr.BoardMessage(Commands.TipObjEnter, this, new object[]
		{
			this.pc,
			(Vector2)base.transform.position
		});
	}

	public virtual void OnPointerExit(PointerEventData eventData)
	{
		FacadeMgr.BoardMessage(Commands.TipObjExit, this, new object[0]);
	}

	private void OnDestroy()
	{
		// Also sent on destroy so that a tip opened by this label does not stay on screen.
		FacadeMgr.BoardMessage(Commands.TipObjExit, this, new object[0]);
	}

	public Transform target;

	public Vector3 offset;

	public Text itemName;

	private Button addProp;

	private Camera _camera;

	private bool _istargetNotNull;

	private PropConfig pc;
}
