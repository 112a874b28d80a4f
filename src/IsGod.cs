/*
 * Zone that sets isGod to 1 on characters that enter and to 0 on those that leave. Each entering
 * character is recorded once in cbcs, so disabling the zone resets all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class IsGod : MonoBehaviour
{
    public List<CharacterBattleCtrl> cbcs;

    public void OnTriggerEnter(Collider other)
    {
        var cbc = other.GetComponent<CharacterBattleCtrl>();
        if (cbc != null)
        {
            if (cbcs != null)
            {
                if (!cbcs.Contains(cbc)) cbcs.Add(cbc);
            }
            cbc.isGod = 1;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        var cbc = other.GetComponent<CharacterBattleCtrl>();
        if (cbc != null)
        {
            cbc.isGod = 0;
        }
    }

    void OnDisable()
    {
        foreach (var VARIABLE in cbcs)
        {
            VARIABLE.isGod = 0;
        }
    }
}
