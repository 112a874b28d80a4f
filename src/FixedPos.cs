/*
 * Before the battle starts, pins the currently controlled player to this object's position every
 * frame once a one-second delay has passed; the OnStartBattle message sets check, which stops the
 * pinning.
 */
using UnityEngine;

public class FixedPos : MonoBehaviour
{
	private void Awake()
	{
		FacadeMgr.AddMessage(Commands.OnStartBattle, this, new DoSomething(this.OnStartBattle));
	}

	private void OnStartBattle(params object[] parms)
	{
		this.check = true;
	}

	private void Update()
	{
		if (!this.check)
		{
			this.timedelay += Time.deltaTime;
			if (this.timedelay >= 1f && MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value != null)
			{
				MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value.transform.position = base.transform.position;
			}
		}
	}

	private void OnDestroy()
	{
		FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
	}

	public bool check;

	public float timedelay;
}
