/*
 * Turns the character toward water when a fishing state starts. On entry it casts rays down from
 * height 300 at points 5 to 1 units ahead, then behind, then right, then left. The first hit on
 * layer 4 becomes the facing point; with no such hit, the character keeps its current forward.
 * Each update slerps the rotation toward that point on the horizontal plane.
 */
using UnityEngine;

public class FishRotationToSea : StateMachineBehaviour
{
  private float acc;
  private Vector3 facePoint;

  public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    base.OnStateEnter (animator, stateInfo, layerIndex);
    acc = 0;
    var transform = animator.transform;
    facePoint = transform.position + transform.forward;
    var points = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
    // Probes the farthest point first, so within a direction a match 5 units away wins over closer
    // ones.
    for (int i = 5; i > 0; i--)
    {
      RaycastHit hit;
      var seapoint = points + transform.forward * i;
      if (Physics.Raycast (new Vector3 (seapoint.x, 300, seapoint.z), Vector3.down, out hit, 1000f)) {
        if (hit.collider.gameObject.layer == 4) {
          facePoint = hit.point;
          return;
        }
      }
    }
    for (int i = 5; i > 0; i--)
    {
      RaycastHit hit;
      var seapoint = points - transform.forward * i;
      if (Physics.Raycast (new Vector3 (seapoint.x, 300, seapoint.z), Vector3.down, out hit, 1000f)) {
        if (hit.collider.gameObject.layer == 4) {
          facePoint = hit.point;
          return;
        }
      }
    }
    for (int i = 5; i > 0; i--)
    {
      RaycastHit hit;
      var seapoint = points + transform.right * i;
      if (Physics.Raycast (new Vector3 (seapoint.x, 300, seapoint.z), Vector3.down, out hit, 1000f)) {
        if (hit.collider.gameObject.layer == 4) {
          facePoint = hit.point;
          return;
        }
      }
    }
    for (int i = 5; i > 0; i--)
    {
      RaycastHit hit;
      var seapoint = points - transform.right * i;
      if (Physics.Raycast (new Vector3 (seapoint.x, 300, seapoint.z), Vector3.down, out hit, 1000f)) {
        if (hit.collider.gameObject.layer == 4) {
          facePoint = hit.point;
          return;
        }
      }
    }
  }

  public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    Vector3 v = facePoint - animator.transform.position;
    // Zeroing y keeps the turn about the vertical axis only.
    v.y = 0;
    // acc / .5f passes 1 after half a second. Slerp clamps it, so from then on the rotation lands
    // on the target every frame.
    animator.transform.rotation = Quaternion.Slerp (animator.transform.rotation, Quaternion.LookRotation (v.normalized), acc / .5f);
    acc += Time.deltaTime;
  }
}
