/*
 * Activates or deactivates its own object from the result of ConditionMgr.CheckCondition on
 * luaCondtion. It checks once at Start and again whenever CanShowMgr asks.
 */
using UnityEngine;

public class CanShow : MonoBehaviour
{
   

    public string luaCondtion;
    void Start()
    {
        MonoSingleton<CanShowMgr>.Instance.AddCanShow(this);
        ChangeState();
    }

    private void OnDestroy()
    {
        MonoSingleton<CanShowMgr>.Instance.RemoveCanShow(this);
    }

    public void ChangeState()
    {
        gameObject.SetActive(ConditionMgr.CheckCondition(luaCondtion));   
    }
}
