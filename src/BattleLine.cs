/*
 * Draws a curved volumetric line from a character to its current target and hides it when there is
 * no usable target. Update calls Show every frame. Show rebuilds the strip as a Bezier from one
 * unit above the character to the target's HitPoint child, or one unit above the target, and then
 * sets the renderer's visibility. Update then hides the line if the target is missing or inactive.
 */
using UnityEngine;
using VolumetricLines;

public class BattleLine : MonoBehaviour
{
    public CharacterBattleCtrl cbc;
    public VolumetricLineStripBehavior vlsb;
    public MeshRenderer render;

    public float percent;
    public float offsetpercent;
    Transform target;
    Transform hit;
    Transform hitP;
    private void Awake()
    {
        vlsb = GetComponent<VolumetricLineStripBehavior>();
    }

    public void Show()
    {
        if (cbc != null && cbc.target != null)
        {
            var start = cbc.transform.position + Vector3.up;
            var end = cbc.target.transform.position + Vector3.up;
            // HitPoint is searched for only when the target changes, and target records which
            // transform hitP belongs to.
            if (target != cbc.target.transform)
            {
                hitP = Utility.FindChild<Transform>(cbc.target.transform, "HitPoint");
            }

            target = cbc.target.transform;

            if (hitP)
            {
                end = hitP.position;
            }
            // The control point is (start+end)/offsetpercent, raised by distance*percent. For
            // example, start (0,1,0), end (10,1,0), offsetpercent 2 and percent 0.3 give
            // (5,1,0)+(0,3,0) = (5,4,0).
            vlsb.UpdateLineVertices(BezierUtils.GetBeizerList(start, (start + end) / offsetpercent + Vector3.up * (Vector3.Distance(start, end) * percent), end, 20));
        }

        if (cbc != null)
        {
            render.enabled = cbc.target != null;
            if (cbc.target != null)
            {
                var targettcbc = Utility.GetCBC(cbc.target);
                // A dead target hides the line even while it is still assigned.
                if (targettcbc != null && targettcbc.isDead)
                {
                    render.enabled = false;
                }
            }
        }
    }

    private void Update()
    {
        Show();

        if (cbc == null)
        {
            render.enabled = false;
            return;
        }
        if (cbc.target == null)
        {
            render.enabled = false;
            return;
        }
        if (!cbc.target.activeSelf)
        {
            render.enabled = false;
        }
    }
}
