/*
 * Polls every frame until the PickSystem UI exists, then invokes its start-battle button click
 * once and sets start so polling stops.
 */
using UnityEngine;

public class AutoStart : MonoBehaviour
{
    public bool start;
    // Update is called once per frame
    void Update()
    {
        if (start)
            return;

        var system = FacadeMgr.uiMgr.GetUI<PickSystem>(SystemType.PickedSystem);
        if(system != null)
        {
            start = true;
            system.startBattle.onClick.Invoke();
        }
    }
}
