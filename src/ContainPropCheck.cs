using Coffee.UIEffects;
using UnityEngine;

/// <summary>
/// Contain prop check.拥有此道具
/// </summary>
public class ContainPropCheck : MonoBehaviour
{
    //此物体上的UIEffect脚本
    private UIEffect uiEffect;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {

        uiEffect = GetComponent<UIEffect>();
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        //以物体名作为道具id，拥有至少1个时启用自身的uiEffect
        uiEffect.enabled = FacadeMgr.gameData.ContainProp(name, 1);
    }
}
