/*
 * Runs each time the object is enabled. The object hides itself when the battle has no monster
 * config or is a Trap or TrapDefend battle, and shows itself otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideAutoPosition : MonoBehaviour
{
	public void OnEnable()
	{
		ResetLayout();
	}

	private void ResetLayout()
	{
		if (MonoSingleton<SimBattle>.Instance.monsterConfig == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		BattleSceneType battleType = MonoSingleton<SimBattle>.Instance.monsterConfig.battleType;
		if (battleType == BattleSceneType.TrapDefend || battleType == BattleSceneType.Trap)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			base.gameObject.SetActive(true);
		}
	}
}
