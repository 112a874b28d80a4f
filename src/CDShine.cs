/*
 * Replays the dissolve effect every time the object is enabled.
 */
using Coffee.UIEffects;
using UnityEngine;

public class CDShine : MonoBehaviour
{
    public UIDissolve Dissolve;

    private void OnEnable()
    {
        Dissolve.Play(true);
    }
}
