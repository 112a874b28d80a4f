/*
 * Displays a map's icon and name, taking the map id from the first Open argument, then plays the
 * Animator's "Show" trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCurrentPosView : MUIBase
{
    public Animator ani;
    public Image icon;
    public Text text;
    public Text minDes;

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        OnShow(parms);
    }

    private void OnShow(params object[] parms)
    {
        // parms[0] must be non-null, and its string form is the map config id.
        var config = ConfigInfo.GetMapConfig(parms[0].ToString());
        icon.sprite = ResourceMgr.LoadSprite(config.icon);
        text.text = config.ShowName;
        ani.SetTrigger("Show"); 
    }
}
