/*
 * Holds the event id and skill timer set for a battle button, and registers itself with
 * AttackBtnMgr when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackBtn : MonoBehaviour
{
    public int eventId;
    public BattleSkillTimer bst;


    void Start()
    {
        MonoSingleton<AttackBtnMgr>.Instance.AddBtn(this);
    }


    public void SetInfo(int eventId, BattleSkillTimer bst)
    {
        this.eventId = eventId;
        this.bst = bst;
    }
}
