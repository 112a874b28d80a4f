/*
 * At Start, caches the BattleInfo on the same object and, when its source is set, that source's
 * CharacterBattleCtrl; trackType and target are only stored.
 */
using UnityEngine;

public class TrackTarget : MonoBehaviour
{
    public BattleInfo info;
    public TrackShowType trackType;
    public CharacterBattleCtrl cbc;
    public Transform target;
    // Start is called before the first frame update
    private void Start()
    {
        info = GetComponent<BattleInfo>();
        if (info.from != null)
        {
            cbc = info.from.GetComponent<CharacterBattleCtrl>();
        }
    }
}
