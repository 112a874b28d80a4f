/*
 * Each frame it looks for a BattleInfo among its children, inactive ones included. Until one turns
 * up, it keeps every indicator's up axis on world up. Once one is found, it hides the indicators
 * when the BattleInfo's source has a CharacterBattleCtrl whose isPlayer value is true, and then
 * stops for good.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectBound : MonoBehaviour
{
    public List<GameObject> Indicators;
    public EffectBoundType EffectBoundType;
    public GameObject boundObj;
    public BattleInfo hit;
    private bool checkbound;
    void Update()
    {
        if (checkbound) return;
        // If hit is already assigned before the first Update, this whole block is skipped every
        // frame, so neither the hiding nor the re-orienting runs.
        if (hit == null)
        {
            hit = GetComponentInChildren<BattleInfo>(true);
            if (hit == null) { }
            else
            {
                if(hit.from !=null)
                {
                    CharacterBattleCtrl battle = hit.from.GetComponent<CharacterBattleCtrl>();
                    if (battle != null && battle.isPlayer.Value)
                    {
                        if (Indicators != null)
                        {
                            foreach (var item in Indicators)
                            {
                                item.SetActive(false);
                            }
                        }
                    }
                }

                checkbound = true;
            }
            // This also runs on the frame the BattleInfo is found. After that, indicators keep
            // whatever orientation they have.
            if (Indicators != null)
            {
                foreach (var item in Indicators)
                {
                    item.transform.up = Vector3.up;
                }
            }

        }
    }
}
