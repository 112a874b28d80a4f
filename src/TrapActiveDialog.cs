/*
 * When a player enters, shows the localized message as a dialog on bindtarget for disappearTime
 * seconds; with onetime set, only the first entry shows it.
 */
using BDUI;
using UnityEngine;

public class TrapActiveDialog : TrapBase
{
    public int message;
    public bool onetime;
    private bool played;
    public float disappearTime = 5f;
    public Transform bindtarget;

    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        if (onetime && played)
        {
            return;
        }
        
        base.OnTrapTriggerEnter(target);
        
        FacadeMgr.uiMgr.ShowDialog(bindtarget, Localization.Get(message), disappearTime);

        played = true;
    }
}
