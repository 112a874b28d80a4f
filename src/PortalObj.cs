/*
 * Spawns effects when an enemy-layer collider enters this trigger, but only during the 5 seconds
 * after a round battle starts.
 */
using UnityEngine;
public class PortalObj : MonoBehaviour
{
    public string createEffect;
    public string createPoEffect;
    public bool canSwapEffect;
    void Start()
    {
        FacadeMgr.AddMessage(Commands.OnRoundBattleStart, this, new DoSomething(OnRoundBattle));
    }
    void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnRoundBattleStart, this);
    }
    void OnRoundBattle(object[] parms)
    {
        // Opens the 5-second window in which enemy contacts spawn effects. A timer from Utility
        // closes it again.
        canSwapEffect = true;
        Utility.Instance.WaitForSecond(5, () =>
        {
            canSwapEffect = false;
        });
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!canSwapEffect)
        {
            return;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            // The effect on the enemy is destroyed after 3 seconds and the one on the portal after
            // 5.
            GameObject.Destroy(ResourceMgr.CreateEffect(createEffect, other.transform, false), 3f);
            GameObject.Destroy(ResourceMgr.CreateEffect(createPoEffect, transform, false), 5f);
        }
    }
}
