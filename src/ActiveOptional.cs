/*
 * Routes clicks on this object's Button to GameOptions.Instance.ActiveOptions and drops the
 * subscription when the component is destroyed.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ActiveOptional : MonoBehaviour
{
    Button activeBtn;
    private void Awake()
    {
        activeBtn = GetComponent<Button>();
        activeBtn.OnClickAsObservable().Subscribe(x => GameOptions.Instance.ActiveOptions()).AddTo(this);
    }

}
