/*
 * Panel that fills its name Text and Image from a SystemConfig passed as the first Open argument;
 * CloseUI closes it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewSystemOpen : MUIBase
{
    public Text tip;
    public Text name;
    public Image img;

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // parms[0] must be a SystemConfig; any other type yields null and the next line throws.
        var sysconfig = parms[0] as SystemConfig;
        name.text = sysconfig.ShowName;
        img.sprite = ResourceMgr.LoadSprite(sysconfig.spritePath);
    }

    public void CloseUI()
    {
        Close();
    }
}
