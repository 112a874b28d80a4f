/*
 * Shows a text tip near a screen point. Open expects the text in parms[0] and a Vector2 screen
 * position in parms[1], then places propContent inside the main canvas through UITools.ReLimitPos.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ContentTip : MUIBase
{
    public Text content;
    public Transform propContent;
    private Vector2 screenPos;
    public Image bgimg;

    public override void OnAwake()
    {
        base.OnAwake();
        bgimg = GetComponentInChildren<Image>();
    }

    public override void Open(params object[] parms)
    {
        screenPos = (Vector2)parms[1];
        content.text = parms[0].ToString();
        UITools.ReLimitPos(propContent.transform, transform, screenPos, FacadeMgr.uiMgr.Canvas.GetComponent<Canvas>());
        base.Open(parms);
    }
}
