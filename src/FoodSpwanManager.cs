/*
 * Registers for the FoodSpwan message in Awake and removes it in OnDestroy. Each message spawns a
 * random food prefab at a random spawn point and shows a localized pop message.
 */
using UnityEngine;
public class FoodSpwanManager : MonoBehaviour
{
    public Transform[] points;
    public GameObject[] foods;

    void Awake()
    {
        FacadeMgr.AddMessage(Commands.FoodSpwan, this, OnFoodSpwan);
    }
    void OnFoodSpwan(params object[] parms)
    {
        Transform point = points[Utility.RollIndex(0, points.Length)];

        ResourceMgr.CreateObj(foods[Utility.RollIndex(0, foods.Length)], point.transform.position);
        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90634));
    }
    void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.FoodSpwan, this);
    }
}
