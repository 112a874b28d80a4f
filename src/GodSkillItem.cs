/*
 * Shows the equipped weapon's skill as a battle button with cooldown fill, remaining seconds, AP
 * cost and a ready popup. Refresh rebuilds the button from the current equipment on each
 * GodWeaponChanged, reading cooldown state from SimBattle's god skill timer table. A click
 * broadcasts ActiveGodSkill, and this component's own handler then has the current player cast the
 * skill, so any other sender of that message casts it too.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Token: 9739F649D08325D3AFE5B327DB4E37CBA8191D55
public class GodSkillItem : MonoBehaviour
{
	private Transform _transform;

	public GameObject skillItem;

	private BattleSkillTimer bst;

	private SkillGroupConfig skillGroupConfig;

	private EquipData godequipData;

	private Text triggerName;

	public GameObject manaCost;

	public GameObject skill;

	private Image skillcd;

	private Text skillcdText;

	private Text manaCostText;

	private Button btn;

	private GameObject cdshine;

	// Token: E25F7B9500FC2179E715BC26C8F8C041013EB5CC
	private void Start()
	{
		// Handlers are registered before Refresh runs. The key label is created after it and shows
		// the name of the bound key.
		FacadeMgr.AddMessage(Commands.GodWeaponChanged, this, Refresh);
		FacadeMgr.AddMessage(Commands.ActiveGodSkill, this, ActiveGodSkill);
		FacadeMgr.AddMessage(Commands.OnSettingChange, this, OnSettingChanged);
		_transform = ((Component)this).transform;
		Refresh(null);
		triggerName = ResourceMgr.CreateUIPrefab("BattleCtrlSystem/ButtonTrigger", _transform, false).GetComponentInChildren<Text>(true);
		triggerName.text = FacadeMgr.inputMgr.godSkill.ToString();
	}

	// Token: 6DAFD1397EB7CA1D210FED97E9393142EC57C839
	private void OnSettingChanged(params object[] parms)
	{
		triggerName.text = FacadeMgr.inputMgr.godSkill.ToString();
	}

	// Token: 5D6B8C17FD02D5878AAFE301C3321FFB4656B1BA
	private void ActiveGodSkill(params object[] parms)
	{
		// Casts only when a weapon is known, using the timer and config from the last Refresh.
		if (godequipData != null)
		{
			MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value.DoGodSkill(bst, skillGroupConfig);
		}
	}

	// Token: E663401F12F87F47479A1D134FA9AEA8C623F62A
	private void OnDestroy()
	{
		FacadeMgr.RemoveMessage(Commands.GodWeaponChanged, this);
		FacadeMgr.RemoveMessage(Commands.ActiveGodSkill, this);
		FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
	}

	// Token: 06FDE4A60BE57945675ED61F586F8312F9369BC8
	private void Refresh(params object[] parms)
	{
		// In editor mode an empty propId keeps the previous godequipData, so the item can stay
		// visible.
		if (MonoSingleton<SimBattle>.Instance.EditorMode)
		{
			if (!string.IsNullOrEmpty(MonoSingleton<SimBattle>.Instance.propId))
			{
				godequipData = new EquipData
				{
					propId = MonoSingleton<SimBattle>.Instance.propId
				};
			}
		}
		else
		{
			godequipData = FacadeMgr.gameData.godBattleData.equipGodWeapon;
		}
		if (godequipData == null)
		{
			((Component)this).gameObject.SetActive(false);
			return;
		}
		((Component)this).gameObject.SetActive(true);
		// Destroying the old button also ends its subscriptions, since they were added to it.
		if (skill != null)
		{
			Object.Destroy(skill);
		}
		skillGroupConfig = SkillGroupConfig.GetConfig(godequipData.GetProp().skillname);
		// Without a timer for this equipment the item stays active, but no button is built.
		if (SimBattle.GetGodSkillTimers().ContainsKey(godequipData))
		{
			bst = SimBattle.GetGodSkillTimers()[godequipData];
			// Marked as shown, so a skill that is already ready does not pop the ready notice on
			// refresh.
			bst.showed = true;
			skill = ResourceMgr.CreateObj(skillItem, _transform, false);
			manaCost = ResourceMgr.CreateUIPrefab("BattleCtrlSystem/ManaCost2", skill.transform, false);
			skillcd = Utility.FindChild<Image>(skill.transform, "CD");
			skillcdText = Utility.FindChild<Text>(skill.transform, "CDText");
			manaCostText = Utility.FindChild<Text>(manaCost.transform, "Text");
			skill.transform.SetAsFirstSibling();
			btn = skill.AddComponent<Button>();
			btn.OnClickAsObservable().Subscribe(delegate(Unit x)
			{
				FacadeMgr.BoardMessage(Commands.ActiveGodSkill, this);
			}).AddTo(skill);
			EventListener eventListener = EventListener.Get(skill);
			eventListener.OnLongEnterOn = delegate(PointerEventData e)
			{
				FacadeMgr.BoardMessage(Commands.TipObjEnter, this, bst, e.position);
			};
			eventListener.OnLongExitOn = delegate
			{
				FacadeMgr.BoardMessage(Commands.TipObjExit, this);
			};
			((IObservable<float>)bst.accTime).Subscribe(delegate(float value)
			{
				// Example: cd 10 and accTime 3.2 give a fill of 0.68 and a label of 7; with
				// nothing left the label is empty.
				skillcd.fillAmount = 1f - value / bst.cd;
				int num = (int)Mathf.Max(0f, Mathf.Ceil(bst.cd - value));
				skillcdText.text = ((num == 0) ? "" : num.ToString());
				btn.interactable = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value != null && MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value.CanFireSkill(bst);
				// The ready popup fires once per cooldown: showed is cleared while counting down
				// and set when it reaches zero.
				if (num == 0 && !bst.showed)
				{
					ShowSkillOK(bst);
					bst.showed = true;
				}
				else if (num != 0)
				{
					bst.showed = false;
				}
				// The shine is created on first use and shown only while the button can be used.
				if (cdshine == null)
				{
					cdshine = ResourceMgr.CreateUIPrefab("cdShine", skill.transform, false);
				}
				cdshine.SetActive(btn.interactable);
			}).AddTo(skill);
			manaCostText.text = ((int)bst.config.GetApCost(bst.level)).ToString();
			skill.GetComponent<Image>().sprite = ResourceMgr.Load<Sprite>(bst.config.IconPath, false);
			((Component)Utility.FindChild<Image>(skill.transform, "isLocked")).gameObject.SetActive(false);
		}
	}

	// Token: E4E7666ADD3BC5DD0A8F4AC83E84541B8BB4F718
	private void ShowSkillOK(BattleSkillTimer bst)
	{
		// Pooled popup; alpha is reset because a reused object comes back faded. It grows from 0.5
		// to 1.2 over a second, fades out in 0.2 seconds and then returns to the pool.
		PoolManager.ObjectPool pool = PoolManager.CreateObjectByPool("GUIs/skillOk", FacadeMgr.uiMgr.DynamiCanvas);
		GameObject skillOK = pool.GetObject();
		skillOK.GetComponent<Image>().sprite = ResourceMgr.Load<Sprite>(bst.config.IconPath, false);
		skillOK.GetComponentInChildren<Text>().text = FacadeMgr.inputMgr.godSkill.ToString();
		CanvasGroup component = skillOK.GetComponent<CanvasGroup>();
		if (component == null)
		{
			component = skillOK.AddComponent<CanvasGroup>();
		}
		component.alpha = 1f;
		skillOK.transform.localScale = Vector3.one * 0.5f;
		skillOK.transform.DOScale(Vector3.one * 1.2f, 1f).OnComplete(delegate
		{
			DOTweenModuleUI.DOFade(component, 0f, 0.2f).OnComplete(delegate
			{
				pool.ReleaseObject(skillOK);
			});
		});
	}
}
