/*
 * Drives a battle HUD with a main panel for the character under control (name, face, HP and AP
 * bars, level and experience, skill buttons with cooldowns) and a row of cards for the other party
 * members. OnAwake registers command handlers and builds a key label for each skill slot.
 * SetCtrlPlayer rebuilds the main panel for one character. SetOtherPlayer adds one card per call
 * and registers that card's Animator in selecteds under the character id. Skill clicks only attack
 * after StartBattle sets the start flag. Stat and cooldown subscriptions are tied with AddTo to
 * the character or the created objects, so they end when those are destroyed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BattleCtrlHUD : MUIBase
{
	public override void Open(params object[] parms)
	{
		// The controller starts fully transparent on open and only becomes visible when
		// StartBattle fades it to 0.8.
		this.battleController.alpha = 0f;
		base.Open(parms);
	}

	public void StartBattle()
	{
		this.start = true;
		this.battleController.DOFade(0.8f, 0.3f);
	}

	public override void Close(params object[] parms)
	{
		base.Close(parms);
		this.battleController.DOFade(0f, 0.3f);
	}

	public override void OnAwake()
	{
		base.OnAwake();
		// Selection, cancelling and a change of controlled player all rerun the same highlight
		// pass. The god-eye commands reapply the last controlled character, and the god-wheel
		// refresh reuses the team reset.
		this.command.AddMessage(Commands.OnSettingChange, this, new DoSomething(this.OnSettingChange));
		this.command.AddMessage(Commands.OnTeamSettingRefresh, this, new DoSomething(this.OnTeamSettingRefresh));
		this.command.AddMessage(Commands.OnGodWheelRefresh, this, new DoSomething(this.OnTeamSettingRefresh));
		this.command.AddMessage(Commands.OnPlayerSelected, this, new DoSomething(this.OnPlayerSelected));
		this.command.AddMessage(Commands.CancelSelection, this, new DoSomething(this.OnPlayerSelected));
		this.command.AddMessage(Commands.CurrentCtrlPlayerChanged, this, new DoSomething(this.OnPlayerSelected));
		this.command.AddMessage(Commands.OnOpenGodEye, this, new DoSomething(this.OnFightPlayerChange));
		this.command.AddMessage(Commands.OnCloseGodEye, this, new DoSomething(this.OnFightPlayerChange));
		this.players = new List<GameObject>();
		// Entry i of inputText belongs to skill slot i and is later filled from
		// FacadeMgr.inputMgr.skills[i], so that list needs at least as many entries as there are
		// skillSlots.
		for (int i = 0; i < this.skillSlots.Length; i++)
		{
			GameObject trigger = ResourceMgr.CreateUIPrefab("BattleCtrlSystem/ButtonTrigger", this.skillSlots[i], false);
			Text keyText = trigger.GetComponentInChildren<Text>();
			this.inputText.Add(keyText);
		}
		this.OnSettingChange(null);
	}

	private void OnFightPlayerChange(object[] parms)
	{
		// Nothing is redone until SetCtrlPlayer has run at least once.
		if (this.lastCbc != null)
		{
			this.SetCtrlPlayer(this.lastCbc);
		}
	}

	public override void OnStart()
	{
		base.OnStart();
		if (this.god)
		{
			this.god.SetActive(!Utility.GetCurrentBattleCantShow());
		}
	}

	private void OnPlayerSelected(object[] parms)
	{
		// Clears every highlight and then marks each character in the optional list plus the
		// controlled one. SetSelected indexes selecteds directly, so every id passed here must
		// already have a card registered.
		this.ResetAllSelected();
		if (parms.Length != 0 && parms[0] is List<CharacterBattleCtrl>)
		{
			List<CharacterBattleCtrl> list = parms[0] as List<CharacterBattleCtrl>;
			foreach (CharacterBattleCtrl characterBattleCtrl in list)
			{
				this.SetSelected(characterBattleCtrl.charData.Cid, true);
			}
		}
		if (MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value != null)
		{
			long cid = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value.charData.Cid;
			this.SetSelected(cid, true);
		}
	}

	public void SetPlayerButtonClick(CharacterBattleCtrl cbc)
	{
		// Invokes the card's click listener, so this path behaves the same as a mouse click on
		// that face.
		if (this.buttons.ContainsKey(cbc))
		{
			this.buttons[cbc].onClick.Invoke();
		}
	}

	private void OnTeamSettingRefresh(object[] parms)
	{
		// Clearing the CompositeDisposable disposes the HP and AP subscriptions of the old cards.
		// Emptying buttons lets SetOtherPlayer add the same characters again without a
		// duplicate-key error.
		this.otherPlayerTrackers.Clear();
		Utility.ResetCache<GameObject>(this.players);
		this.buttons.Clear();
	}

	private void OnSettingChange(object[] parms)
	{
		for (int i = 0; i < this.inputText.Count; i++)
		{
			// Label i shows the key bound to skill i.
			this.inputText[i].text = FacadeMgr.inputMgr.skills[i].ToString();
		}
	}

	public void SetCtrlPlayer(CharacterBattleCtrl cbc)
	{
		this.ctrlPlayer.text = cbc.charData.Name;
		this.playerFace.sprite = cbc.charData.GetFaceIcon();
		// Ends the previous character's HP and AP feeds so they stop writing into this panel.
		if (this.hptracker != null)
		{
			this.hptracker.Dispose();
		}
		if (this.aptracker != null)
		{
			this.aptracker.Dispose();
		}
		// The level shown is the higher of info.level and currentLevel, but the experience config
		// is always taken from info.level.
		this.lvconfig = FacadeMgr.expMgr.GetNextLevelConfig(cbc.info.level);
		this.level = cbc.info.level;
		if (this.level < cbc.currentLevel)
		{
			this.level = cbc.currentLevel;
		}
		this.nextExp = this.lvconfig.nextExp;
		// Progress is measured inside the current level. For example, exp 250 with requireTotalExp
		// 200 and nextExp 100 shows "50/100" and fills half the bar.
		float expProgress = (float)(cbc.info.exp - this.lvconfig.requireTotalExp) / (float)this.nextExp;
		this.levelText.text = string.Format("Lv{0}", this.level);
		this.expText.text = string.Format("{0}/{1}", cbc.info.exp - this.lvconfig.requireTotalExp, this.nextExp);
		this.expValue.fillAmount = expProgress;
		// The old character's handlers are removed first, so only the current character updates
		// the level and experience display.
		if (this.lastCbc != null)
		{
			if (this.lastCbc.info.OnExpChanged != null)
			{
				this.lastCbc.info.OnExpChanged -= this.OnExpChanged;
			}
			if (this.lastCbc.info.OnLevelChanged != null)
			{
				this.lastCbc.info.OnLevelChanged -= this.OnLevelChanged;
			}
		}
		this.lastCbc = cbc;
		this.lastCbc.info.OnExpChanged += this.OnExpChanged;
		this.lastCbc.info.OnLevelChanged += this.OnLevelChanged;
		this.hptracker = cbc.Hp.Subscribe(delegate(double value)
		{
			// Values are truncated to int for the text, and the bar tweens to value/MAXHP over 0.5
			// seconds.
			this.HPText.text = string.Format("{0}/{1}", (int)value, (int)cbc.MAXHP);
			this.HP.DOFillAmount((float)(value / (double)cbc.MAXHP), 0.5f);
		}).AddTo(cbc);
		this.aptracker = cbc.AP.Subscribe(delegate(double value)
		{
			this.SPText.text = string.Format("{0}/{1}", (int)value, (int)cbc.MAXAP);
			this.AP.DOFillAmount((float)(value / (double)cbc.MAXAP), 0.5f);
		}).AddTo(cbc);
		// Destroying the old skill views also ends the subscriptions that were tied to them with
		// AddTo.
		this.RemoveAllSkillItem();
		MonoSingleton<AttackBtnMgr>.Instance.RemoveAllAttackBtn();
		// The array is allocated once with six entries and indexed by skill index, so the panel
		// expects at most six skills and at least as many skillSlots.
		if (this.skillShine == null)
		{
			this.skillShine = new GameObject[6];
		}
		for (int i = 0; i < cbc.skills.Count; i++)
		{
			// The copy gives each closure its own index, instead of the loop variable's final
			// value.
			int temp = i;
			BattleSkillTimer bst = cbc.skills[i];
			// Starting with showed set to true stops the ready popup from appearing for skills
			// that are already off cooldown when the panel is built.
			bst.showed = true;
			GameObject skillObj = ResourceMgr.CreateObj(this.skillItem, this.skillSlots[i], false);
			// Being the first sibling draws the icon beneath the key label that OnAwake placed in
			// the same slot.
			skillObj.transform.SetAsFirstSibling();
			Utility.FindChild<Text>(ResourceMgr.CreateUIPrefab("BattleCtrlSystem/ManaCost", skillObj.transform, false).transform, "Text").text = ((int)cbc.SkillAPCost(bst)).ToString();
			this.skillViews.Add(skillObj);
			Button btn = skillObj.AddComponent<Button>();
			AttackBtn ab = skillObj.AddComponent<AttackBtn>();
			// Index 0 is the normal attack: it gets no shine and is kept in normalAttack. Other
			// slots first remove any shine left from an earlier build.
			if (i >= 1)
			{
				if (this.skillShine[i] != null)
				{
					global::UnityEngine.Object.Destroy(this.skillShine[i]);
				}
				GameObject shine = ResourceMgr.CreateUIPrefab("cdShine", skillObj.transform, false);
				this.skillShine[i] = shine;
			}
			if (i == 0)
			{
				this.normalAttack = btn;
			}
			btn.OnClickAsObservable().Subscribe(delegate(Unit x)
			{
				// Clicks do nothing until StartBattle has run.
				if (this.start)
				{
					cbc.DoTargetAttack(temp);
				}
			}).AddTo(skillObj);
			EventListener eventListener = EventListener.Get(skillObj);
			eventListener.OnLongEnterOn = delegate(PointerEventData e)
			{
				FacadeMgr.BoardMessage(Commands.TipObjEnter, this, new object[]
				{
					bst,
					e.position
				});
			};
			eventListener.OnLongExitOn = delegate()
			{
				FacadeMgr.BoardMessage(Commands.TipObjExit, this, Array.Empty<object>());
			};
			ab.SetInfo(temp, bst);
			skillObj.transform.GetComponent<Image>().sprite = ResourceMgr.Load<Sprite>(bst.config.IconPath, false);
			Utility.FindChild<Image>(skillObj.transform, "isLocked").gameObject.SetActive(false);
			Image skillcd = Utility.FindChild<Image>(skillObj.transform, "CD");
			Text skillcdText = Utility.FindChild<Text>(skillObj.transform, "CDText");
			GameObject shineObj = this.skillShine[i];
			// Example: with cd 5 and accTime 3.2 the fill is 0.36 and the text shows 2. When
			// remaining reaches 0 and showed is false, the popup plays once. Any nonzero remaining
			// resets showed, so the next cooldown triggers it again. Index 0 has no shine and
			// skips that step.
			bst.accTime.Subscribe(delegate(float value)
			{
				skillcd.fillAmount = 1f - value / bst.cd;
				int remaining = (int)Mathf.Max(0f, Mathf.Ceil(bst.cd - value));
				skillcdText.text = ((remaining == 0) ? "" : remaining.ToString());
				btn.interactable = cbc.CanFireSkill(bst);
				if (remaining == 0 && !bst.showed)
				{
					this.ShowSkillOK(bst, temp);
					bst.showed = true;
				}
				else if (remaining != 0)
				{
					bst.showed = false;
				}
				if (shineObj)
				{
					shineObj.SetActive(remaining == 0);
				}
			}).AddTo(skillObj);
		}
		// The HP and AP text prefabs are created only on the first call and reused afterwards.
		if (this.hptext == null)
		{
			this.hptext = ResourceMgr.CreateUIPrefab("HPTEXT", this.HP.transform, false);
			this.sptext = ResourceMgr.CreateUIPrefab("APTEXT", this.AP.transform, false);
		}
	}

	private void RemoveAllSkillItem()
	{
		for (int i = 0; i < this.skillViews.Count; i++)
		{
			global::UnityEngine.Object.Destroy(this.skillViews[i]);
		}
		this.skillViews.Clear();
	}

	private void ShowSkillOK(BattleSkillTimer bst, int index)
	{
		// The normal attack never shows a ready popup.
		if (index == 0)
		{
			return;
		}
		// Pooled objects keep the alpha and scale of their last run, so both are reset before the
		// grow (0.5 to 1.2 over 1 second) and the 0.2 second fade. The object then goes back to
		// the pool.
		PoolManager.ObjectPool pool = PoolManager.CreateObjectByPool("GUIs/skillOk", FacadeMgr.uiMgr.DynamiCanvas);
		GameObject skillOK = pool.GetObject();
		skillOK.GetComponent<Image>().sprite = ResourceMgr.Load<Sprite>(bst.config.IconPath, false);
		skillOK.GetComponentInChildren<Text>().text = FacadeMgr.inputMgr.skills[index].ToString();
		CanvasGroup cg = skillOK.GetComponent<CanvasGroup>();
		if (cg == null)
		{
			cg = skillOK.AddComponent<CanvasGroup>();
		}
		cg.alpha = 1f;
		skillOK.transform.localScale = Vector3.one * 0.5f;
		skillOK.transform.DOScale(Vector3.one * 1.2f, 1f).OnComplete(delegate
		{
			cg.DOFade(0f, 0.2f).OnComplete(delegate
			{
				pool.ReleaseObject(skillOK);
			});
		});
	}

	private void OnLevelChanged(int lastLevel, int currentLevel)
	{
		// Only the label changes here; the bar is recomputed in OnExpChanged.
		this.levelText.text = "Lv" + currentLevel;
	}

	private void OnExpChanged(long lastExp, long currentExp)
	{
		// The config comes from the level derived from total experience, so the bar follows
		// level-ups without waiting for OnLevelChanged.
		this.lvconfig = FacadeMgr.expMgr.GetNextLevelConfig(FacadeMgr.expMgr.GetLevelByExp(currentExp));
		this.level = this.lvconfig.level;
		this.nextExp = this.lvconfig.nextExp;
		float fillAmount = (currentExp - this.lvconfig.requireTotalExp) / (float)this.nextExp;
		this.expText.text = string.Format("{0}/{1}", currentExp - this.lvconfig.requireTotalExp, this.nextExp);
		this.expValue.fillAmount = fillAmount;
	}

	public void AddIntoSelectedDir(long id, Animator ani)
	{
		// Inserts the Animator, or replaces it when a card is rebuilt for the same id.
		if (!this.selecteds.ContainsKey(id))
		{
			this.selecteds.Add(id, ani);
			return;
		}
		this.selecteds[id] = ani;
	}

	public void SetSelected(long id, bool selected)
	{
		// Throws KeyNotFoundException for an id that has no card.
		this.selecteds[id].SetBool(BattleCtrlHUD.Selected, selected);
	}

	public void ResetAllSelected()
	{
		// Animators of destroyed cards compare equal to null and are collected here. They are
		// removed after the loop because a dictionary cannot change while it is being enumerated.
		List<long> list = new List<long>();
		foreach (KeyValuePair<long, Animator> keyValuePair in this.selecteds)
		{
			if (keyValuePair.Value == null)
			{
				list.Add(keyValuePair.Key);
			}
			else
			{
				keyValuePair.Value.SetBool(BattleCtrlHUD.Selected, false);
			}
		}
		foreach (long key in list)
		{
			this.selecteds.Remove(key);
		}
		list.Clear();
	}

	public void SetOtherPlayer(CharacterBattleCtrl cbc, int index)
	{
		// The index picks the player key shown on the card, and index 0 starts selected.
		GameObject playerObj = ResourceMgr.CreateObj(this.playerItem, this.playerslot, false);
		this.players.Add(playerObj);
		long selectId = cbc.charData.Cid;
		this.AddIntoSelectedDir(cbc.charData.Cid, playerObj.GetComponent<Animator>());
		Image image = Utility.FindChild<Image>(playerObj.transform, "face");
		Utility.FindChild<Text>(playerObj.transform, "Key").text = GameOptions.Instance.TranslateKeyName(FacadeMgr.inputMgr.players[index].ToString());
		Button faceButton = image.gameObject.AddComponent<Button>();
		faceButton.onClick.AddListener(delegate
		{
			// Switches control to this character's position in SimBattle.players. A single shared
			// "selecting" marker is created once and moved under the clicked face.
			MonoSingleton<SimBattle>.Instance.ChangePlayer(MonoSingleton<SimBattle>.Instance.players.IndexOf(cbc));
			if (this.selecting == null)
			{
				this.selecting = ResourceMgr.CreateUIPrefab("selecting", image.transform, false);
			}
			this.selecting.transform.SetParent(image.transform, false);
			this.selecting.transform.localPosition = Vector3.zero;
			this.SetSelected(selectId, true);
		});
		// Add throws if this character already has a card; OnTeamSettingRefresh clears the
		// dictionary before a rebuild.
		this.buttons.Add(cbc, faceButton);
		Image hp = Utility.FindChild<Image>(playerObj.transform, "hpvalue");
		Image ap = Utility.FindChild<Image>(playerObj.transform, "apvalue");
		Utility.FindChild<Text>(playerObj.transform, "name");
		Text hptext = Utility.FindChild<Text>(playerObj.transform, "hptext");
		Text aptext = Utility.FindChild<Text>(playerObj.transform, "aptext");
		Utility.FindChild<Image>(playerObj.transform, "States").sprite = cbc.charData.GetJobIcon();
		Transform skillLayout = Utility.FindChild<Transform>(playerObj.transform, "SkillLayout");
		cbc.Hp.Subscribe(delegate(double value)
		{
			// The bar colour runs from red at 0 to green at 1; at ratio 0.25 it is mostly red.
			// Once the character is dead the face is greyed, and nothing here restores it.
			float ratio = (float)(value / (double)cbc.MAXHP);
			hp.DOFillAmount(ratio, 0.5f);
			hp.DOColor(Color.Lerp(Color.red, Color.green, ratio), 0.5f);
			if (cbc.isDead)
			{
				image.color = new Color(0.5f, 0.5f, 0.5f);
			}
			hptext.text = string.Format("{0}/{1}", (int)value, (int)cbc.MAXHP);
		}).AddTo(cbc).AddTo(this.otherPlayerTrackers);
		cbc.AP.Subscribe(delegate(double value)
		{
			ap.DOFillAmount((float)(value / (double)cbc.MAXAP), 0.5f);
			aptext.text = string.Format("{0}/{1}", (int)value, (int)cbc.MAXAP);
		}).AddTo(cbc).AddTo(this.otherPlayerTrackers);
		image.sprite = cbc.charData.GetFaceIcon();
		for (int i = 0; i < cbc.skills.Count; i++)
		{
			BattleSkillTimer bst = cbc.skills[i];
			int temp = i;
			GameObject skill = ResourceMgr.CreateObj(this.skillItem, skillLayout, false);
			if (skill.GetComponent<Button>() == null)
			{
				skill.AddComponent<Button>();
			}
			skill.GetComponent<Button>().OnClickAsObservable().Subscribe(delegate(Unit x)
			{
				if (this.start)
				{
					cbc.DoTargetAttack(temp);
				}
			}).AddTo(skill);
			EventListener eventListener = EventListener.Get(skill);
			eventListener.OnLongEnterOn = delegate(PointerEventData e)
			{
				// The tip is placed at the skill icon's position rather than the pointer's.
				FacadeMgr.BoardMessage(Commands.TipObjEnter, this, new object[]
				{
					bst,
					(Vector2)skill.transform.position
				});
			};
			eventListener.OnLongExitOn = delegate()
			{
				FacadeMgr.BoardMessage(Commands.TipObjExit, this, Array.Empty<object>());
			};
			skill.transform.GetComponent<Image>().sprite = ResourceMgr.Load<Sprite>(bst.config.IconPath, false);
			Image locked = Utility.FindChild<Image>(skill.transform, "isLocked");
			locked.gameObject.SetActive(false);
			Image skillcd = Utility.FindChild<Image>(skill.transform, "CD");
			Text skillcdText = Utility.FindChild<Text>(skill.transform, "CDText");
			// Skills whose stateSkillParm is not 1 get a right click that toggles bst.CanDo, and
			// the lock icon shows while CanDo is false.
			if (cbc.skills[i].config.stateSkillParm != 1)
			{
				MButton mb = skill.AddComponent<MButton>();
				locked.gameObject.SetActive(!bst.CanDo);
				mb.rightClick.AddListener(delegate()
				{
					bst.CanDo = !bst.CanDo;
					locked.gameObject.SetActive(!bst.CanDo);
				});
			}
			// Cards show only the cooldown fill, with no countdown number.
			skillcdText.gameObject.SetActive(false);
			// Tied to the CD image, so it ends when the card is destroyed. Interactability is only
			// updated on skills that received an MButton.
			bst.accTime.Subscribe(delegate(float value)
			{
				skillcd.fillAmount = 1f - value / bst.cd;
				MButton component = skill.GetComponent<MButton>();
				if (component)
				{
					component.interactable.Value = cbc.CanFireSkill(bst);
				}
			}).AddTo(skillcd);
		}
		if (index == 0)
		{
			this.SetSelected(cbc.charData.Cid, true);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Releases the main panel feeds and the card subscriptions, and detaches the experience
		// and level handlers so the character no longer calls into a destroyed HUD.
		if (this.hptracker != null)
		{
			this.hptracker.Dispose();
		}
		if (this.aptracker != null)
		{
			this.aptracker.Dispose();
		}
		this.otherPlayerTrackers.Clear();
		if (this.lastCbc != null)
		{
			this.lastCbc.info.OnExpChanged -= this.OnExpChanged;
			this.lastCbc.info.OnLevelChanged -= this.OnLevelChanged;
		}
	}

	public CanvasGroup cg;

	public Image HP;

	public Image AP;

	public Text ctrlPlayer;

	public Transform[] skillSlots;

	public Transform playerslot;

	public List<GameObject> players;

	public Image playerFace;

	public GameObject playerItem;

	public GameObject skillItem;

	public CanvasGroup battleController;

	/// <summary>
	/// Maps character id to the Animator whose "Selected" bool highlights that character's card.
	/// </summary>
	public Dictionary<long, Animator> selecteds = new Dictionary<long, Animator>();

	private static readonly int Selected = Animator.StringToHash("Selected");

	/// <summary>
	/// The character shown in the main panel, kept so its events can be detached and the panel can
	/// be rebuilt on god-eye commands.
	/// </summary>
	private CharacterBattleCtrl lastCbc;

	public Text HPText;

	public Text SPText;

	public Text expText;

	public Image expValue;

	public Text levelText;

	public GameObject god;

	private bool start;

	private IDisposable hptracker;

	private IDisposable aptracker;

	/// <summary>
	/// Holds the card HP and AP subscriptions so a team refresh can end them together.
	/// </summary>
	private CompositeDisposable otherPlayerTrackers = new CompositeDisposable();

	private LevelConfig lvconfig;

	private int level;

	private long nextExp;

	public List<GameObject> skillViews = new List<GameObject>();

	private List<Text> inputText = new List<Text>();

	/// <summary>
	/// Shine objects indexed by skill index; entry 0 is never set.
	/// </summary>
	private GameObject[] skillShine;

	private Dictionary<CharacterBattleCtrl, Button> buttons = new Dictionary<CharacterBattleCtrl, Button>();

	public Button normalAttack;

	public GameObject sptext;

	public GameObject hptext;

	public GameObject selecting;
}
