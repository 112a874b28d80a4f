/*
 * Keeps a static registry of PointerTip components by type and shows a timed pointer prefab on a
 * registered tip's target, optionally revealing an extra object for the same time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Mgr.GameTypes;

public class PointerTip : MonoBehaviour
{
    public PointerTipType tipName;
    public Transform target;
    public float time = 5;
    public GameObject showObj;
    public static Dictionary<PointerTipType, PointerTip> PointerTips = new Dictionary<PointerTipType, PointerTip>();

    private void Awake()
    {
        // A later instance with the same tipName replaces the earlier entry.
        if (PointerTips.ContainsKey(tipName))
        {
            PointerTips[tipName] = this;
        }
        else
        {
            PointerTips.Add(tipName, this);
        }
    }

    public static void ShowPointerToTarget(PointerTipType pointerName)
    {
        // Throws if the type was never registered; GetPointer returns null instead.
        PointerTip tip = PointerTips[pointerName];
        CreatePointer(tip.target, tip.time);
         if (tip.showObj)
         {
             tip.showObj?.SetActive(true);
             // showObj is destroyed after time, so a tip can reveal it only once.
             Destroy(tip.showObj,tip.time);
         }
    }

    public static PointerTip GetPointer(PointerTipType tipType)
    {
        if (PointerTips.ContainsKey(tipType))
        {
            return PointerTips[tipType];
        }

        return null;
    }



    public void TriggerButton()
    {
        if (target != null)
        {
            Button n = target.GetComponent<Button>();
            if (n != null)
            {
                n.onClick.Invoke();
            }
            else
            {
                // Without a Button, the first IPointerClickHandler in the target's hierarchy gets
                // a click with null event data.
                IPointerClickHandler n2 = target.GetComponentInChildren<IPointerClickHandler>();
                n2?.OnPointerClick(null);
            }
        }
    }

    public static void CreatePointer(Transform target, float duration = 5)
    {
        var pointer = ResourceMgr.CreateUIPrefab("GuideTips/Pointer", target);
        Destroy(pointer, duration);
        pointer.transform.position = target.position;
    }
}
