/*
 * Runs a timed battle power-up for the player's current character. A charge counter in
 * godBattleData fills up, and once it reaches its maximum a key press, a click or a message starts
 * the mode. The mode adds stat bonuses, turns on camera filters, sound and wing effects, and
 * counts down. A per-frame observable created in Awake drives TriggerGodMode, which tracks
 * readiness while idle and the countdown while active, and calls CloseGodEye when time runs out.
 * GodEyeScreenEffect switches both ways: turning on calls ForceGodMode to add the bonuses, and
 * turning off calls ReleaseGodMode to remove them.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using static GameTypes;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Token: CDA83A3603646397328D5F5F710A4DD023B2B861
public class GodEyeSystem : MonoBehaviour
{
	/// <summary>
	/// Full length of the mode in seconds, the sum of the two duration values in godData; set in
	/// Awake and again in RefreshData.
	/// </summary>
	public float godTime;

	/// <summary>
	/// Set by TriggerGodMode only while idle with the charge at chargingMax; OpenGodEye requires
	/// it, and the idle check, Fire and OpenGodEye all clear it.
	/// </summary>
	public bool canActive;

	public Text godValueText;

	public Image godValueImage;

	public CameraFilterPack_AAA_SuperComputer godeye;

	public CameraFilterPack_Vision_Psycho psy;

	public CameraFilterPack_EyesVision_2 eye;

	/// <summary>
	/// Static, so it is shared by every instance and can be read from other classes; true from
	/// activation until CloseGodEye.
	/// </summary>
	public static bool GodEyeMode;

	private AudioSource godEyeLoop;

	private GameObject godWing;

	private GameObject godAppear;

	private GameObject soul;

	public GameObject godSoul;

	private GodBattleSkillData godData;

	private CharacterBattleCtrl currentCtrl;

	/// <summary>
	/// Seconds elapsed in the current activation, reset to zero when the mode starts.
	/// </summary>
	private float acc;

	private int chargingMax;

	public CanvasGroup godSkillStatus;

	public Text lefttime;

	public GameObject godFull;

	private PropConfig equipGodProp;

	public bool GuideMode;

	public Button triggerButton;

	public Button godbutton;

	/// <summary>
	/// Stays false until the OnStartBattle message arrives, so TriggerGodMode does nothing before
	/// that, including the key check.
	/// </summary>
	private bool canTrigger;

	private GameObject trigger;

	/// <summary>
	/// Tweens on the eye filter and on the hexagon overlay alpha, kept so a new activation can kill
	/// the earlier ones before starting its own.
	/// </summary>
	private Tween t1;

	private Tween t2;

	/// <summary>
	/// Fill shown on godValueImage: the charge fraction while idle, the remaining-time fraction
	/// while active.
	/// </summary>
	public ReactiveProperty<float> godCDpercent = new ReactiveProperty<float>();

	// Token: 4EFE6537D3348A662D18EFE31CF5B7AF618CD82C
	private void Awake()
	{
		// UI state is reset before the null check, so the panel starts hidden even without game
		// data; in that case no message, per-frame or UI subscription is set up.
		godCDpercent.Value = 0f;
		GodEyeMode = false;
		godSkillStatus.alpha = 0f;
		if (FacadeMgr.gameData == null)
		{
			return;
		}
		godData = FacadeMgr.gameData.godBattleData;
		godeye = ((Component)Camera.main).GetComponent<CameraFilterPack_AAA_SuperComputer>();
		psy = ((Component)Camera.main).GetComponent<CameraFilterPack_Vision_Psycho>();
		eye = ((Component)Camera.main).GetComponent<CameraFilterPack_EyesVision_2>();
		FacadeMgr.AddMessage(Commands.OnGodSystemOpened, this, OnTeamChange);
		FacadeMgr.AddMessage(Commands.OpenGodTimeGuide, this, OnOpenTimeGuide);
		FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnBattleStart);
		FacadeMgr.AddMessage(Commands.乌兰迪亚, this, OnActiveGodMode);
		FacadeMgr.AddMessage(Commands.OnGodWheelRefresh, this, RefreshData);
		// Example: Duration 10 and GodTimeDuration 5 give a 15 second mode.
		godTime = godData.Duration + godData.GodTimeDuration;
		chargingMax = godData.GetMaxCharing();
		// Runs TriggerGodMode once per frame while this component lives; AddTo ends the
		// subscription with it.
		Observable.IntervalFrame(1, FrameCountType.Update).Subscribe(delegate(long _)
		{
			TriggerGodMode();
		}).AddTo(this);
		godCDpercent.Subscribe(delegate(float value)
		{
			// Clamped to 0..1 before display; the full marker shows from 0.9999 on, so float error
			// in the division cannot hide it.
			if (value > 1f)
			{
				value = 1f;
			}
			else if (value < 0f)
			{
				value = 0f;
			}
			godValueImage.fillAmount = value;
			godFull.SetActive(value - 1f >= -0.0001f);
		}).AddTo(this);
		godData.currentCharging.Subscribe(delegate(int x)
		{
			godValueText.text = $"{x}/{chargingMax}";
		}).AddTo(this);
		triggerButton = Utility.FindChild<Button>(((Component)this).transform.parent, "ButtonTrigger");
		triggerButton.onClick.AddListener(delegate
		{
			Fire();
		});
		godbutton = Utility.FindChild<Button>(((Component)this).transform.parent, "GodTime");
		// The Button component is removed but its GameObject kept, so hover tips and clicks come
		// through EventListener instead.
		GameObject gameObject = ((Component)godbutton).gameObject;
		Object.Destroy(godbutton);
		EventListener eventListener = EventListener.Get(gameObject);
		eventListener.onEnter = delegate(PointerEventData e)
		{
			FacadeMgr.uiMgr.ShowContentTip(string.Format(Localization.Get(1000459), godData.currentCharging), e.position, null);
		};
		eventListener.onExit = delegate
		{
			FacadeMgr.uiMgr.CloseContentTip();
		};
		eventListener.onClick = delegate
		{
			Fire();
		};
	}

	/// <summary>
	/// Handler for OnGodWheelRefresh; picks up changed durations and maximum charge and redraws the
	/// counter at once.
	/// </summary>
	private void RefreshData(params object[] parms)
	{
		godTime = godData.Duration + godData.GodTimeDuration;
		chargingMax = godData.GetMaxCharing();
		if (godValueText != null)
		{
			godValueText.text = $"{godData.GetCurrentCharging()}/{chargingMax}";
		}
	}

	// Token: 73A94A585A0D6C72485BBAFF6355B5E06BABFA9E
	public void TriggerGodMode()
	{
		// Per-frame step. While active, the time check runs before acc grows, so CloseGodEye runs
		// on the first frame where acc has already reached godTime.
		if (!canTrigger)
		{
			return;
		}
		if (Utility.GetCurrentBattleCantShow())
		{
			return;
		}
		if (InputManager.GetKeyDown(FacadeMgr.inputMgr.godTime))
		{
			Fire();
		}
		if (GodEyeMode)
		{
			if (acc >= godTime)
			{
				CloseGodEye();
				canActive = false;
			}
			acc += Time.deltaTime;
			// Example: godTime 15 and acc 6 give a fill of 0.6 and a label of 9.
			godCDpercent.Value = 1f - acc / godTime;
			lefttime.text = ((int)(godTime - acc)).ToString();
		}
		else
		{
			// Readiness is recomputed every idle frame from the shared charge; with a charge of 3
			// of 5 the fill is 0.6 and canActive stays false.
			canActive = false;
			if (godData.currentCharging.Value >= chargingMax)
			{
				canActive = true;
			}
			godCDpercent.Value = (float)godData.currentCharging.Value / (float)chargingMax;
		}
	}

	// Token: 0340094C8F06353F07B2E9042D1EFF7FCA9138F8
	private void Fire()
	{
		// No input source can activate the mode before the charge is full.
		if (godData.currentCharging.Value < chargingMax)
		{
			return;
		}
		// The normal path goes through OpenGodEye when the game is not paused. Guide and editor
		// mode activate directly, skip the event, alive and canActive checks, and send no
		// OnOpenGodEye.
		if (!(GuideMode || MonoSingleton<SimBattle>.Instance.EditorMode))
		{
			if (!FacadeMgr.gameData.isPause)
			{
				OpenGodEye();
			}
			return;
		}
		currentCtrl = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
		acc = 0f;
		canActive = false;
		GodEyeMode = true;
		GodEyeScreenEffect(GodEyeMode);
		// Spends the charge; Update holds it at zero for the rest of the mode.
		FacadeMgr.gameData.godBattleData.currentCharging.Value = 0;
	}

	// Token: 2F00403B761A81EA94ACB2804E9AB8FB83B014A0
	private void OnActiveGodMode(params object[] parms)
	{
		// Message-driven activation with the same pause check as Fire; the charge requirement is
		// left to canActive inside OpenGodEye.
		if (!FacadeMgr.gameData.isPause)
		{
			OpenGodEye();
		}
	}

	// Token: 56AE1E103A10AF6002523D90BA987CDF030C22AC
	private void OnBattleStart(params object[] parms)
	{
		canTrigger = true;
	}

	// Token: CBBBF796C6203B4580F61BA46F641B6E7F903306
	private void OnOpenTimeGuide(params object[] parms)
	{
		// parms[0] is cast to the character to buff; anything else leaves currentCtrl null.
		// Nothing in this class clears GuideMode once it is set.
		currentCtrl = parms[0] as CharacterBattleCtrl;
		GuideMode = true;
	}

	// Token: CFF69AE60117BD5B4C49C6AC034D1D79F9450EB4
	private void OnTeamChange(params object[] parms)
	{
	}

	// Token: D9506D4DFB89A73A36785FEBC6DC855C76A0E282
	private void GodEyeScreenEffect(bool active)
	{
		((Behaviour)psy).enabled = active;
		((Behaviour)eye).enabled = active;
		// The psycho and eye filters follow the flag directly. Turning on dips the eye filter
		// strength to 0 and back to 2 over 0.4 seconds and fades the hexagon overlay over one
		// second. It also starts the sounds and applies the bonuses.
		if (active)
		{
			if (t1 != null)
			{
				TweenExtensions.Kill(t1, false);
			}
			// Callers set GodEyeMode before calling, so the target here is 1.
			float to = (GodEyeMode ? 1f : 0f);
			t1 = DOTween.To((DOGetter<float>)(() => eye._EyeS), (DOSetter<float>)delegate(float x)
			{
				eye._EyeS = x;
			}, 0f, 0.2f).OnComplete((TweenCallback)delegate
			{
				DOTween.To((DOGetter<float>)(() => eye._EyeS), (DOSetter<float>)delegate(float x)
				{
					eye._EyeS = x;
				}, 2f, 0.2f);
			});
			if (t2 != null)
			{
				TweenExtensions.Kill(t2, false);
			}
			t2 = DOTween.To((DOGetter<float>)(() => godeye._AlphaHexa), (DOSetter<float>)delegate(float x)
			{
				godeye._AlphaHexa = x;
			}, to, 1f);
			eye._EyeS = 2f;
			SoundManager.CreateSound("BS/GodEyeStart", 1f, 1f, 0.5f, false, false, GameSoundType.SE);
			// The looping sound is created on the first activation and replayed on later ones.
			if (godEyeLoop == null)
			{
				godEyeLoop = SoundManager.CreateSound("BS/GodEyeLoop", 1f, 1f, 0.5f, false, true, GameSoundType.SE);
			}
			else
			{
				godEyeLoop.Play();
			}
			// Relies on currentCtrl being set; Fire and OpenGodEye assign it just before calling.
			ForceGodMode();
			if (currentCtrl == null)
			{
				currentCtrl = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
			}
			DOTweenModuleUI.DOFade(godSkillStatus, 1f, 0.5f);
			// The wings and boost effect appear after half a second, matching the panel fade. They
			// are created on the first activation only, the wings under the character's Head
			// child, and later activations just show them again.
			Utility.Instance.WaitForSecond(0.5f, (Action)delegate
			{
				if (godWing == null)
				{
					godWing = ResourceMgr.CreateObj("Effects/GodWings", Utility.FindChild<Transform>(((Component)currentCtrl).transform, "Head"));
					godWing.transform.localPosition = Vector3.up * -165f;
					godWing.transform.localRotation = Quaternion.identity;
					godWing.transform.localScale = Vector3.one * 100f;
					CharacterBattleCtrl component = ((Component)currentCtrl).GetComponent<CharacterBattleCtrl>();
					if (component != null)
					{
						component.OpenGodEye = true;
					}
				}
				if (godAppear == null)
				{
					godAppear = ResourceMgr.CreateObj("Effects/Boost", ((Component)currentCtrl).transform);
				}
				godWing.SetActive(true);
				godAppear.SetActive(true);
			});
		}
		else
		{
			// CloseGodEye has cleared GodEyeMode, so the target is 0 and the overlay fades out
			// over a second. The loop sound stops, the bonuses are removed, and the effects and
			// status panel hide.
			float to = (GodEyeMode ? 1f : 0f);
			t2 = DOTween.To((DOGetter<float>)(() => godeye._AlphaHexa), (DOSetter<float>)delegate(float x)
			{
				godeye._AlphaHexa = x;
			}, to, 1f);
			godEyeLoop.Stop();
			ReleaseGodMode();
			godWing.SetActive(false);
			godAppear.SetActive(false);
			DOTweenModuleUI.DOFade(godSkillStatus, 0f, 0.5f);
			CharacterBattleCtrl component = ((Component)currentCtrl).GetComponent<CharacterBattleCtrl>();
			if (component != null)
			{
				component.OpenGodEye = false;
			}
		}
	}

	// Token: F0553D606E08E9CD68C5ACE493D2E64DE16E17E8
	private void ReleaseGodMode()
	{
		// Bonuses are undone before OnCloseGodEye is broadcast, so listeners see the restored
		// stats.
		RemoveAllAttribute();
		currentCtrl.OpenGodEye = false;
		FacadeMgr.BoardMessage(Commands.OnCloseGodEye, this);
	}

	// Token: AAAF8B0D7FE4261B43E9590257BEAE21830F1AAC
	private void ForceGodMode()
	{
		currentCtrl.OpenGodEye = true;
		AddAttributes();
	}

	// Token: 2BA140B9B01E3D6F3F6BEF7A4D12427783034E5E
	private void RemoveAllAttributeGuide()
	{
		// Subtracts the same fixed bonuses AddAttributesGuide adds; the health change made there
		// is not reversed.
		currentCtrl.ATK -= 1000.0;
		currentCtrl.MAG -= 1000.0;
		currentCtrl.ADV -= 1000.0;
		currentCtrl.APCostDecresePercent -= 0.89999997615814209;
		currentCtrl.CDFactor -= 0.89999997615814209;
		currentCtrl.MOV.Value -= 1.0;
		currentCtrl.SPD.Value -= 1.0;
	}

	// Token: D71CB97C2B72748B6F177972D3466B9F89FD0EF7
	private void RemoveAllAttribute()
	{
		// Must see the same GuideMode value as the AddAttributes call before it, or the stats will
		// not return to their earlier values.
		if (GuideMode)
		{
			RemoveAllAttributeGuide();
			return;
		}
		currentCtrl.CDFactor -= godData.MagicalCDFactor;
		currentCtrl.APCostDecresePercent -= godData.MagicalCostFactor;
		currentCtrl.ATK -= godData.ATKDamageFactor;
		currentCtrl.MAG -= godData.MagDamageFactor;
		currentCtrl.ADV -= godData.ADVFactor;
		currentCtrl.MOV.Value -= godData.MOVFactor;
		currentCtrl.SPD.Value -= godData.SPDFactor;
		currentCtrl.Wind -= godData.WINDFactor;
		currentCtrl.Fire -= godData.FIREFactor;
		currentCtrl.Lighting -= godData.LIGHTINGFactor;
		currentCtrl.Ground -= godData.GROUNDFactor;
		currentCtrl.Water -= godData.WATERFactor;
		currentCtrl.CURE -= godData.CUREFactor;
		currentCtrl.HEAL -= godData.HEALFactor;
		currentCtrl.HIT -= godData.HITFactor;
		currentCtrl.CRI -= godData.CRIFactor;
		currentCtrl.CRIM -= godData.CRIMFactor;
		currentCtrl.DAMD -= godData.DAMDFactor;
		currentCtrl.RDM -= godData.RDMFactor;
		currentCtrl.RST -= godData.RSTFactor;
		currentCtrl.Holy -= godData.HOLYFactor;
		currentCtrl.Dark -= godData.DARKFactor;
	}

	// Token: AC9BDDD939FEADC995395004AD2CBFC26CC5A7C6
	private void AddAttributes()
	{
		if (GuideMode)
		{
			AddAttributesGuide();
			return;
		}
		currentCtrl.CDFactor += godData.MagicalCDFactor;
		currentCtrl.APCostDecresePercent += godData.MagicalCostFactor;
		currentCtrl.ATK += godData.ATKDamageFactor;
		currentCtrl.MAG += godData.MagDamageFactor;
		currentCtrl.ADV += godData.ADVFactor;
		// Health changes only when the factor is above 0.01; a factor of 0.3 with MAXHP 1000
		// passes -300, tagged as a heal.
		if (godData.RecoverHpFactor > 0.01)
		{
			currentCtrl.ChangeHp(-godData.RecoverHpFactor * currentCtrl.MAXHP, HitTipType.Heal);
		}
		currentCtrl.MOV.Value += godData.MOVFactor;
		currentCtrl.SPD.Value += godData.SPDFactor;
		currentCtrl.Wind += godData.WINDFactor;
		currentCtrl.Fire += godData.FIREFactor;
		currentCtrl.Lighting += godData.LIGHTINGFactor;
		currentCtrl.Ground += godData.GROUNDFactor;
		currentCtrl.Water += godData.WATERFactor;
		currentCtrl.CURE += godData.CUREFactor;
		currentCtrl.HEAL += godData.HEALFactor;
		currentCtrl.HIT += godData.HITFactor;
		currentCtrl.CRI += godData.CRIFactor;
		currentCtrl.CRIM += godData.CRIMFactor;
		currentCtrl.DAMD += godData.DAMDFactor;
		currentCtrl.RDM += godData.RDMFactor;
		currentCtrl.RST += godData.RSTFactor;
		currentCtrl.Holy += godData.HOLYFactor;
		currentCtrl.Dark += godData.DARKFactor;
	}

	// Token: E6043695F5209B5A2976B417E6AE7E15EE16A017
	private void AddAttributesGuide()
	{
		// Passes the negated MAXHP tagged as a heal, then adds large fixed bonuses.
		currentCtrl.ChangeHp(-currentCtrl.MAXHP, HitTipType.Heal);
		currentCtrl.ATK += 1000.0;
		currentCtrl.MAG += 1000.0;
		currentCtrl.ADV += 1000.0;
		currentCtrl.APCostDecresePercent += 0.89999997615814209;
		currentCtrl.CDFactor += 0.89999997615814209;
		currentCtrl.MOV.Value += 1.0;
		currentCtrl.SPD.Value += 1.0;
	}

	// Token: 49C1506B3EE4AC330E452AAE36B58866B1FDC2E3
	public void OpenGodEye()
	{
		// Stops if the battle reports it cannot be shown. Otherwise activation needs the named
		// game event, a living current character and canActive.
		if (Utility.GetCurrentBattleCantShow())
		{
			return;
		}
		currentCtrl = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
		if (FacadeMgr.gameData.GetEvent(MessageEnum.女神之刻激活.ToString()) != null)
		{
			if (!currentCtrl.isDead && canActive)
			{
				acc = 0f;
				canActive = false;
				GodEyeMode = true;
				GodEyeScreenEffect(GodEyeMode);
				FacadeMgr.gameData.godBattleData.currentCharging.Value = 0;
				FacadeMgr.BoardMessage(Commands.OnOpenGodEye, this);
			}
		}
	}

	// Token: A4053C8991E824E5D34203307422768EF85DC30B
	private void Update()
	{
		// Holds the shared charge at zero each frame while the mode runs, so charge gained during
		// it is discarded.
		if (GodEyeMode)
		{
			FacadeMgr.gameData.godBattleData.currentCharging.Value = 0;
		}
	}

	// Token: D56D8DF4FC6BD06BE9156B32EA5F1E7751D44068
	public void CloseGodEye()
	{
		// The flag is cleared first because GodEyeScreenEffect reads it to choose its fade target.
		GodEyeMode = false;
		GodEyeScreenEffect(GodEyeMode);
	}

	// Token: 0C06BB35DC29D76996313B40F49ABAD368DB6A94
	private void OnDestroy()
	{
		// Unregisters this instance from these commands when it is destroyed.
		FacadeMgr.RemoveMessage(Commands.ActiveGodSkill, this);
		FacadeMgr.RemoveMessage(Commands.ActiveGodSkillInEditor, this);
		FacadeMgr.RemoveMessage(Commands.OnGodSystemOpened, this);
		FacadeMgr.RemoveMessage(Commands.OpenGodTimeGuide, this);
		FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
		FacadeMgr.RemoveMessage(Commands.乌兰迪亚, this);
		FacadeMgr.RemoveMessage(Commands.OnGodWheelRefresh, this);
	}
}
