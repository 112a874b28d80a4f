/*
 * Base for header value widgets. Start finds the child "Image" and "valueText", stores the text's
 * starting colour, then lets the subclass bind its data. Each update sets the text and replays a
 * punch, shake and green flash on the icon and the text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class ValueState : MonoBehaviour
{
    public Image Image;
    public Text text;
    private Color startColor;
    Sequence sequence;
    Sequence textSeq;
    protected abstract void BindingValue();


    void Start()
    {
        Image = Utility.FindChild<Image>(transform, "Image");
        text = Utility.FindChild<Text>(transform, "valueText");
        startColor = text.color;
        BindingValue();
    }

    protected virtual void DoTextAnimation(object value)
    {
        text.text = value.ToString();
        // Kills running sequences so rapid updates restart the animation instead of stacking
        // tweens on the same transforms.
        sequence?.Kill();
        textSeq?.Kill();
        sequence = DOTween.Sequence();
        // A zero-length scale to one clears any scale left by a killed punch.
        sequence.Append(Image.transform.DOScale(Vector3.one, 0f));
        sequence.Append(Image.transform.DOPunchScale(Vector3.one * 1.1f, 0.4f, 10, 1f));
        sequence.Append(Image.transform.DOShakePosition(0.5f, 1f));
        sequence.Append(DOTweenModuleUI.DOColor(Image, Color.green, 0.5f));
        sequence.Append(DOTweenModuleUI.DOColor(Image, Color.white, 0.3f));
        sequence.PlayForward();


        textSeq = DOTween.Sequence();
        textSeq.Append(text.transform.DOScale(Vector3.one, 0f));
        textSeq.Append(text.transform.DOPunchScale(Vector3.one * 1.1f, 0.3f, 10, 1f));
        textSeq.Append(DOTweenModuleUI.DOColor(text, Color.green, 0.3f));
        // Returns to the colour captured in Start rather than white, keeping the text's designed
        // colour.
        textSeq.Append(DOTweenModuleUI.DOColor(text, startColor, 0.2f));
        textSeq.PlayForward();
    }
}
