/*
 * Each time the object is enabled, makes its Selectable interactable only when the condition text
 * gramma passes ConditionMgr.CheckCondition; empty text passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConditionInterator : MonoBehaviour
{
    public string gramma;
    public Selectable selectable;


    void Awake()
    {
        selectable = GetComponent<Selectable>();
    }

    void OnEnable()
    {
        selectable.interactable=ConditionMgr.CheckCondition(gramma);
    }
}
