/*
 * On Start, sets the fishing controller's drop id to the fishing enum name and subDropId to this
 * area's subgroup.
 */
using UnityEngine;

//设置当前区域钓鱼的掉落组
public class SetFishDropConfig : MonoBehaviour
{
    public string fishSubGroup;

    private void Start()
    {
        var fishCtrl = MonoSingleton<NormalSearchSystem>.Instance.GetCtrl<FishMgrCtrl>();
        if (fishCtrl != null)
        {
            fishCtrl.dropId = MessageEnum.钓鱼.ToString();
            fishCtrl.subDropId = fishSubGroup;
        }
    }
}
