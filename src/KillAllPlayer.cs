/*
 * Trigger that sets the HP of any living player character that enters it to zero; non-player
 * characters and characters already dead are left alone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using System;
using PigeonLib;
using Object = UnityEngine.Object;

public class KillAllPlayer : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        var cbc = other.GetComponent<CharacterBattleCtrl>();
        if (cbc != null)
        {
            if (cbc.isPlayer.Value && !cbc.isDead)
            {
                cbc.Hp.Value = 0;
            }
        }

    }
}
