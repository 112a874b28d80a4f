/*
 * A colour-mixing trap. Objects carrying TrapCtrlColor add their colour on entering and remove it
 * on leaving, and the blended colour tints the trap's material. When that colour comes within
 * distance of targetColor, the trap sets isTrigger and triggers every linked controller.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrapColorTrigger : TrapTriggerBase
{
    public List<Color> Colors = new List<Color>();
    public override void OnStart()
    {
        base.OnStart();
        // Gives this trap its own material instance so tinting it does not touch the original
        // material, and starts it white.
        mat = MeshRenderer.material;
        mat.color = Color.white;
    }

    public  MeshRenderer MeshRenderer;
    public Material mat;
    public List<TrapCtrlBase> ctrls;

    public Color targetColor;
    public float distance;

    protected override void OnTrapOtherEnter(TargetObjCtrl cbc)
    {
        base.OnTrapOtherEnter(cbc);
        var tcc = cbc.GetComponent<TrapCtrlColor>();
        if (tcc != null)
        {
            Colors.Add(tcc.color);
        }
        else
        {
            return;
        }
        // Every qualifying entry triggers the controllers again; leaving never calls them and only
        // clears isTrigger.
        var finalColor = Utility.BlendColors(Colors, true);
            
        mat.color = finalColor;
        if (Utility.CompareColorInRange(mat.color, targetColor, distance))
        {
            isTrigger = true;
            if (ctrls!=null)
            {
                foreach (var item in ctrls)
                {
                    item.Trigger();
                }
            }
            
        }

    }

    protected override void OnTrapOtherExit(TargetObjCtrl cbc)
    {
        base.OnTrapOtherExit(cbc);
        var tcc = cbc.GetComponent<TrapCtrlColor>();
        if (tcc != null)
        {
            // Remove drops one matching entry, so two objects of the same colour need two exits to
            // clear it; with no colours left the trap goes back to white.
            Colors.Remove(tcc.color);
            var finalColor = Utility.BlendColors(Colors, true);
            mat.color = finalColor;
            if (Colors.Count==0)
            {
                mat.color = Color.white;
            }
        }
        else
        {
            return;
        }

        if (!Utility.CompareColorInRange(mat.color, targetColor, distance))
        {
            isTrigger = false;
        }
    }
}
