/*
 * Registers three message handlers on Awake and removes them in OnDestroy. Each handler takes a
 * GameObject from its first argument and stores its Button or MUIAlert. Only the start-battle
 * handler acts: it clicks the button a second later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using UniRx;

public class RestartGameMgr : MonoBehaviour
{
	public Button restartBtn;
	public Button startBtn;
	public MUIAlert alert;

	private void Awake()
	{
		FacadeMgr.AddMessage(Commands.OnRestartBtn, this, OnRestartBtn);
		FacadeMgr.AddMessage(Commands.OnStartBttleBtn, this, OnStartBattleBtn);
		FacadeMgr.AddMessage(Commands.OnRestartAlert, this, OnRestartAlert);
	}

	void OnDestroy()
	{
		FacadeMgr.RemoveMessage(Commands.OnRestartBtn, this);
		FacadeMgr.RemoveMessage(Commands.OnStartBttleBtn, this);
		FacadeMgr.RemoveMessage(Commands.OnRestartAlert, this);
	}

	public bool stratFlag;

	void OnStartBattleBtn(params object[] parms)
	{
		// The as cast yields null if parms[0] is not a GameObject, and GetComponent then throws.
		startBtn = (parms[0] as GameObject).GetComponent<Button>();
		// AddTo(this) disposes the timer when this component is destroyed, which cancels a pending
		// click.
		Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(x =>
		{
			startBtn.onClick.Invoke(); // 触发点击事件
		}).AddTo(this);
	}

	void OnRestartBtn(params object[] parms)
	{
		restartBtn = (parms[0] as GameObject).GetComponent<Button>();
		Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(x =>
		{
		}).AddTo(this);
	}

	void OnRestartAlert(params object[] parms)
	{
		alert = (parms[0] as GameObject).GetComponent<MUIAlert>();
		Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(x =>
		{
		}).AddTo(this);
	}
}
