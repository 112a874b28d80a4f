/*
 * Clears CharacterBattleCtrl.PlayerSkilling once per state entry, on the first update where
 * normalizedTime reaches percent; cache keeps later frames from writing it again.
 */
using UnityEngine;

public class SkillingChange : StateMachineBehaviour {
	public float percent= 1;
	bool cache;
	CharacterBattleCtrl cbc;
	public override void OnStateEnter(Animator animator,
			AnimatorStateInfo stateInfo, int layerIndex){
		cache = false;
		cbc = animator.GetComponent<CharacterBattleCtrl> ();
	}
	public override void OnStateUpdate(Animator animator, 
		AnimatorStateInfo stateInfo, int layerIndex){
		if( stateInfo.normalizedTime >= percent && !cache ){
			cache = true;
			cbc.PlayerSkilling = false;
		}
	}
}
