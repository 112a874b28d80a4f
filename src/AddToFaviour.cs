/*
 * UI panel that, on awake, finds its child button named Close and closes itself when it is
 * clicked. The click subscription ends with this component.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;
using UnityEngine.UI;

public class AddToFaviour : MUIBase
{
    public Button closeBtn;
    public override void OnAwake()
    {
        base.OnAwake();
        closeBtn = Utility.FindChild<Button>(transform, "Close");

        closeBtn.OnClickAsObservable().Subscribe(x =>
        {
            Close();
        }).AddTo(this);
    }
}
