/*
 * A popup guide window on the high canvas that shows a looping video or an image with typed-in
 * text; it closes on its button or the E key.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;

public class GuideSystem : MUIBase
{
    public Image guidView;

    public Button close;

    public Text message;

    public MediaPlayer MediaPlayer;

    public override void OnAwake()
    {
        base.OnAwake();
        close.onClick.AddListener(() =>
        {
            Close();
        });
        transform.SetParent(FacadeMgr.uiMgr.HighCanvas, false);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);


        // parms[0] is a media path under StreamingAssets, a Sprite or a resource path; parms[1] is
        // the message; parms[2] says whether it is media. With two parameters only the text
        // changes.
        if (parms.Length > 2)
        {
            bool isMedia = Convert.ToBoolean(parms[2]);
            // Sets alpha to zero at once, then fades in over one second.
            guidView.DOFade(0,0);
            guidView.DOFade(1,1);

            MediaPlayer.enabled = isMedia;

            if (isMedia)
            {
                MediaPlayer.OpenMedia(MediaPathType.RelativeToStreamingAssetsFolder, parms[0].ToString());
                MediaPlayer.Play();
                MediaPlayer.Loop = true;
            }
            else
            {
                if (parms[0] is Sprite)
                {
                    guidView.sprite = (parms[0] as Sprite);
                }
                else if (parms[0] is string)
                {
                    guidView.sprite = ResourceMgr.Load<Sprite>(parms[0].ToString());
                }
            }
        }

        message.text = "";
        // Clears the text, then types parms[1] in over two seconds.
        message.DOText(parms[1].ToString(), 2);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (InputManager.GetKeyDown(KeyCode.E))
        {
            Close();
        }
    }
}
