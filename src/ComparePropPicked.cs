/*
 * Sends "Selected" when the current pick list contains every requested prop id, and "UnSelected"
 * otherwise. Nothing is sent when there is no pick list.
 */
using HutongGames.PlayMaker;
using System.Linq;

public class ComparePropPicked : FsmStateAction
{
    public string[] requesedPropIds;
    public override void OnEnter()
    {
        base.OnEnter();
        if (PickPropSystem.currentPicked != null)
        {
            if (PickPropSystem.currentPicked.Count > 0)
            {
                bool containRequsetProp = true;
                // Each requested id needs only one matching picked entry. With an empty
                // requesedPropIds array the result stays true.
                for (int i = 0; i < requesedPropIds.Length; i++)
                {
                    var reqedPropId = requesedPropIds[i];
                    containRequsetProp &=PickPropSystem.currentPicked.Any((x) =>{ return x.propId.Equals(reqedPropId); });
                }
                FacadeMgr.eventMgr.SendEvent(containRequsetProp ? "Selected" : "UnSelected");
            }
            else
            {
                FacadeMgr.eventMgr.SendEvent("UnSelected");
            }
        }
    }
}
