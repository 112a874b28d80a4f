/*
 * On each physics step, casts a ray forward from this object and bounces it off reflectLayers up
 * to reflectionCount times. It draws the path with the LineRenderer and sets off any
 * TrapRayTrigger the ray hits.
 */
using UnityEngine;

public class TrapRay : TrapCtrlBase
{
    public LineRenderer lineRenderer;
    public LayerMask reflectLayers;
    public int reflectionCount = 5; // 反射次数
    public float maxDistance = 50f; // 射线最大長度
    Vector3 direction;
    private void FixedUpdate()
    {
        direction = transform.forward.normalized;
        // Reserves room for every bounce; a miss later shrinks the count to the points actually
        // drawn.
        lineRenderer.positionCount = reflectionCount + 1;
        lineRenderer.SetPosition(0, transform.position);
        DrawRay(reflectionCount, transform.position, transform.forward);
    }
    void DrawRay(int remainingReflections, Vector3 rayOriganl, Vector3 dir)
    {
        if (remainingReflections <= 0)
        {
            return;
        }

        RaycastHit hit;
        // Vertex index for the end of this segment: with 5 reflections, the first call writes
        // vertex 1 and the fifth call writes vertex 5.
        int vertexCount = reflectionCount - remainingReflections + 1;

        if (Physics.Raycast(rayOriganl, dir, out hit, maxDistance, reflectLayers))
        {
            TrapRayTrigger trap = hit.collider.gameObject.GetComponent<TrapRayTrigger>();
            if (trap != null)
            {
                trap.isTrigger = true;
                trap.DoCtrls();
            }

            // 计算反射方向
            Vector3 reflectionDirection = Vector3.Reflect(direction, hit.normal);
            direction = reflectionDirection.normalized;

            // 绘制反射射线
            lineRenderer.SetPosition(vertexCount, hit.point);
            DrawRay(remainingReflections - 1, hit.point, direction);

        }
        else
        {
            lineRenderer.SetPosition(vertexCount, rayOriganl + dir * maxDistance);
            lineRenderer.positionCount = vertexCount + 1;
        }
    }
}
