/*
 * Trigger component that passes a named buff to every CharacterBattleCtrl under the object it
 * touches, along with the source, the buff name, the index and the BattleInfo.
 */
using System.Linq;
using UnityEngine;

public class CreateBuffEffect : MonoBehaviour
{
    public BattleInfo bi;
    public string buffName;
    public bool sameLayerHit;
    public string index;

    void OnTriggerEnter(Collider other)
    {
        BeHit(other.gameObject);
    }

    void BeHit(GameObject beHitObject)
    {
        if (string.IsNullOrEmpty(buffName)) return;
        // Children are searched too, so hitting a root object reaches the characters nested below
        // it.
        CharacterBattleCtrl[] cbcs= beHitObject.GetComponentsInChildren<CharacterBattleCtrl>();
        if (cbcs.Length <= 0)return;
        for (int i = 0; i < cbcs.Length; i++)
        {
            // 同队的人不触发特效
            if (bi.from != null
                && sameLayerHit == false
                && bi.from.layer == cbcs[i].gameObject.layer) continue;
            cbcs[i].BeHit(new object[] {bi.from, buffName,index,bi});
        }
    }
}
