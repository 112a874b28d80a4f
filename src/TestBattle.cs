/*
 * IBeHit test receiver that reads the attacker's CharacterBattleCtrl from the first argument.
 */
using UnityEngine;

public class TestBattle : MonoBehaviour,IBeHit
{
    public void BeHit(params object[] datas)
    {
     var self=   datas[0] as GameObject;
        var sb = self.GetComponent<CharacterBattleCtrl>();
        
    }
}
