/*
 * Trigger that shows a two-button alert with a localized message when an object on hitLayer enters
 * and LuaCondition passes. The confirm callback triggers each trap controller, runs LuaTask and,
 * unless noDestroy is set, removes this component.
 */
using UnityEngine;

public class ShowAlertMessage : MonoBehaviour
{
    public int messageId;
    public LayerMask hitLayer;
    public TrapCtrlBase[] ctrls;
    public string LuaCondition;
    public string LuaTask;
    public bool noDestroy;

    private void OnTriggerEnter(Collider other)
    {
        if (Utility.IsLayerInLayerMask(other.gameObject.layer, hitLayer))
        {
            //前置条件剧情
            if (!ConditionMgr.CheckCondition(LuaCondition))
            {
                return;
            }

            var str = Localization.Get(messageId);

            // Only the first callback is supplied; the second one is null.
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
                {
                    foreach (var VARIABLE in ctrls)
                    {
                        VARIABLE.Trigger();
                    }

                    //剧情推动
                    ConditionMgr.CheckCondition(LuaTask);

                    if (!noDestroy)
                        GameObject.Destroy(this);
                }, null, "", str, Localization.Get(401252), Localization.Get(200297)
            );
        }
    }
}
