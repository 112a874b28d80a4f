/*
 * Tracks how much of an excavation area has been dug out and, when the player holds a particular
 * prop, drives marker views and a looping proximity sound. Awake collects one target object for
 * each direct child, then starts a once-per-second recount that shows the dug-out percentage in a
 * UI text. If the prop is held, Awake also builds a PropMarkView for each watchable target and
 * starts a silent looping AudioSource. From then on, each Update sets that source's volume from
 * the largest entry in playSounds after the marker views have updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ExcavateMgr : MonoBehaviour
{
	/// <summary>
	/// Editor-only numbering in sibling order. A child with an ExcavateTrigger takes one index;
	/// otherwise TrapTreasure and ExcavateEnterTrigger are each numbered, so a child holding both
	/// uses two. For example, children [Trigger, Trap+Enter, Trigger] get 0, then 1 and 2, then 3.
	/// </summary>
	[ContextMenu("ResetIndex")]
	public void ResetIndex()
	{
		int num = 0;
		foreach (object obj in base.transform)
		{
			ExcavateTrigger component = ((Transform)obj).GetComponent<ExcavateTrigger>();
			if (component != null)
			{
				component.index = num++;
			}
			else
			{
				TrapTreasure component2 = ((Transform)obj).GetComponent<TrapTreasure>();
				if (component2 != null)
				{
					component2.index = num++;
				}
				ExcavateEnterTrigger component3 = ((Transform)obj).GetComponent<ExcavateEnterTrigger>();
				if (component3 != null)
				{
					component3.index = num++;
				}
			}
		}
	}

	private void Awake()
	{
		foreach (object obj in base.transform)
		{
			// Includes inactive descendants, takes the first match in the order Trigger, Trap,
			// Enter, and skips children that have none of them.
			ExcavateTrigger componentInChildren = ((Transform)obj).GetComponentInChildren<ExcavateTrigger>(true);
			if (componentInChildren != null)
			{
				this.targets.Add(componentInChildren.gameObject);
			}
			else
			{
				TrapTreasure componentInChildren2 = ((Transform)obj).GetComponentInChildren<TrapTreasure>(true);
				if (componentInChildren2 != null)
				{
					this.targets.Add(componentInChildren2.gameObject);
				}
				else
				{
					ExcavateEnterTrigger componentInChildren3 = ((Transform)obj).GetComponentInChildren<ExcavateEnterTrigger>(true);
					if (componentInChildren3 != null)
					{
						this.targets.Add(componentInChildren3.gameObject);
					}
				}
			}
		}
		// Must run after targets is filled, because the percentage's denominator is captured from
		// its count at that moment.
		this.ShowExcavateRate();
		this.hasWatcher = FacadeMgr.gameData.ContainProp("1738", 1);
		// Without the prop there are no marker views and no AudioSource, which Update relies on to
		// return early.
		if (!this.hasWatcher)
		{
			return;
		}
		this.ShowPropMark();
		this.propAs = base.gameObject.AddComponent<AudioSource>();
		this.propAs.outputAudioMixerGroup = SoundManager.GetMixerGroup(GameSoundType.SE);
		this.propAs.clip = SoundManager.GetUISe("sona");
		// The clip loops from the start at zero volume, so Update only adjusts volume rather than
		// restarting playback.
		this.propAs.volume = 0f;
		this.propAs.loop = true;
		this.propAs.Play();
	}

	private void ShowExcavateRate()
	{
		GameObject gameObject = ResourceMgr.CreateUIPrefab("SearchView", FacadeMgr.uiMgr.Canvas, false);
		this.searchText = gameObject.GetComponentInChildren<Text>();
		gameObject.gameObject.SetActive(FacadeMgr.gameData.ContainProp("1738", 1));
		int total = this.targets.Count;
		// AddTo ties the subscription to this component, so the timer stops when its GameObject is
		// destroyed.
		Observable.Interval(TimeSpan.FromSeconds(1.0)).Subscribe(delegate(long x)
		{
			// A target counts as done when it has been destroyed, deactivated, or its ExcavateTime
			// has reached 0.
			int num = 0;
			for (int i = 0; i < this.targets.Count; i++)
			{
				GameObject gameObject2 = this.targets[i];
				if (gameObject2 != null)
				{
					if (!gameObject2.activeSelf)
					{
						num++;
					}
					else
					{
						ExcavateTrigger component = gameObject2.GetComponent<ExcavateTrigger>();
						if (component != null)
						{
							if (component.ExcavateTime == 0)
							{
								num++;
							}
						}
						else
						{
							TrapTreasure component2 = gameObject2.GetComponent<TrapTreasure>();
							if (component2 != null)
							{
								if (component2.ExcavateTime == 0)
								{
									num++;
								}
							}
							else
							{
								ExcavateEnterTrigger component3 = gameObject2.GetComponent<ExcavateEnterTrigger>();
								if (component3 != null && component3.ExcavateTime == 0)
								{
									num++;
								}
							}
						}
					}
				}
				else
				{
					num++;
				}
			}
			// Example: 3 of 8 done gives 37.5, which Math.Round turns into 38.
			this.searchRate = Math.Round((double)(((float)num / (float)total) * 100f), 0);
			this.searchText.text = string.Format(Localization.Get(605), this.searchRate.ToString());
		}).AddTo(this);
	}

	public void ShowPropMark()
	{
		foreach (GameObject gameObject in this.targets)
		{
			// Targets on the CantWatch layer get no marker.
			if (gameObject.layer != LayerMask.NameToLayer("CantWatch"))
			{
				PropMarkView propMarkView = new PropMarkView();
				propMarkView.target = gameObject;
				propMarkView.Start(this);
				this.PropMarkViews.Add(propMarkView);
			}
		}
	}

	private void Update()
	{
		if (!this.hasWatcher)
		{
			return;
		}
		if (this.propAs == null)
		{
			return;
		}
		// Cleared before the marker views update, so the volume reflects only this frame's entries
		// and drops to 0 when none arrive.
		this.playSounds.Clear();
		for (int i = 0; i < this.PropMarkViews.Count; i++)
		{
			this.PropMarkViews[i].Update();
		}
		if (this.playSounds.Count > 0)
		{
			this.playsound = this.playSounds.Max<float>();
		}
		else
		{
			this.playsound = 0f;
		}
		this.propAs.volume = this.playsound;
		// Above 0.6 the pitch rises by the excess, so a volume of 0.9 gives pitch 1.3. At or below
		// 0.6 the pitch keeps its last value.
		if ((double)this.playsound > 0.6)
		{
			this.propAs.pitch = 1f + (this.playsound - 0.6f);
		}
	}

	private void OnDestroy()
	{
		this.PropMarkViews.Clear();
	}

	public AudioSource propAs;

	private List<GameObject> targets = new List<GameObject>();

	public bool hasWatcher;

	private List<PropMarkView> PropMarkViews = new List<PropMarkView>();

	private double searchRate;

	private Text searchText;

	/// <summary>
	/// Per-frame volume candidates; only their maximum is used.
	/// </summary>
	public List<float> playSounds;

	private float playsound;
}
