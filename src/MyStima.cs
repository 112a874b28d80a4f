/*
 * Stamina widget that shows current/max as text and a fill bar shading from red when empty to
 * green when full. It shakes and flashes red whenever a StimaNoEnough message arrives.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MyStima : ValueState
{
    Image img;
    public Image fillImg;
    protected override void BindingValue()
    {
        img = GetComponent<Image>();
        FacadeMgr.AddMessage(Commands.StimaNoEnough, this, OnStimaNoEnough);
        // If stima is still null when Start runs, no binding is made and the display is not
        // updated.
        if (FacadeMgr.gameData.stima != null)
        {
            FacadeMgr.gameData.stima.Subscribe(value =>
            {
                DoTextAnimation($"{value}/{FacadeMgr.gameData.MaxStima}");
                fillImg.fillAmount = (float)value / FacadeMgr.gameData.MaxStima;
                // For example, 30 of 100 stamina gives a fill of 0.3 and a colour 30% of the way
                // from red to green.
                fillImg.color = Color.Lerp(Color.red, Color.green, fillImg.fillAmount);
            }).AddTo(this);
        }
    }

    private void OnDestroy()
    {
        // Unregisters the handler added in BindingValue so the message no longer reaches a
        // destroyed widget.
        FacadeMgr.RemoveMessage(Commands.StimaNoEnough, this);
    }

    private void OnStimaNoEnough(object[] parms)
    {
        // Snaps rotation back to zero before shaking, so repeated messages start from an upright
        // pose.
        transform.DORotate(Vector3.zero, 0);
        transform.DOShakeRotation(0.3f, Random.insideUnitSphere * 30, 10, 90, true);
        var s = DOTween.Sequence();
        s.Append(DOTweenModuleUI.DOColor(img, Color.red, 0.3f));
        s.Append(DOTweenModuleUI.DOColor(img, Color.white, 0.2f));
        s.Append(DOTweenModuleUI.DOColor(img, Color.red, 0.2f));
        s.Append(DOTweenModuleUI.DOColor(img, Color.white, 0.2f));
    }
}
