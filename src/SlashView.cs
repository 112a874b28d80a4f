/*
 * Full-screen loading overlay on the dedicated slash canvas. Open fades the image and canvas group
 * in over two seconds, then shows a random guide tip unless the first argument is Login, Slash or
 * AddToFav. The static isloadding flag is true from Open until Close begins, and Close fades out
 * before calling base.Close.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public class SlashView : MUIBase
{
    private Image img;
    public CanvasGroup _canvasGroup;
    public GameObject guideBound;

    public GameObject guideView;
    public Text textView;
    public Image guideview;

    public static bool isloadding = false;

    private Tween closeTween;

    void Start()
    {
        img = GetComponent<Image>();
    }

    protected override void ChangeCanvas()
    {
        transform.SetParent(FacadeMgr.uiMgr.SlashCanvas, false);
        Debug.Log(FacadeMgr.uiMgr.SlashCanvas);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        isloadding = true;

        // Killing the pending tween stops an unfinished close fade whose OnComplete would
        // otherwise close the panel that was just reopened. DOTween's Kill does not run OnComplete
        // by default.
        closeTween?.Kill();
        closeTween = img.DOFade(1, 2);

        if (parms.Length >= 1)
        {
            var s = parms[0].ToString();
            if (s.Equals("Login") || s.Equals("Slash") || s.Equals("AddToFav"))
            {
                _canvasGroup.DOFade(1, 2);
                guideBound.SetActive(false);
                return;
            }
        }

        _canvasGroup.DOFade(1, 2).OnComplete(() =>
        {
            SetView();
            guideBound.SetActive(true);
        });
    }

    void SetView()
    {
        var count = DialogConfig.GuideTips.Count;
        var selectIndex = Utility.RollIndex(0, count);
        var config = DialogConfig.GuideTips[selectIndex];
        guideview.sprite = ResourceMgr.LoadSprite(config.iconPath);
        textView.text = config.Message;
    }

    public override void Close(params object[] parms)
    {
        closeTween?.Kill();
        _canvasGroup.DOFade(0, 2);
        isloadding = false;

        closeTween = img.DOFade(0, 2).OnComplete(() =>
        {
            base.Close();
            guideBound.SetActive(false);
        });
    }
}
