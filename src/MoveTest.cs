/*
 * A context-menu test that moves the object forward. Mode 0 applies a world impulse of 10 along
 * its forward direction, mode 1 the same impulse in local space, and mode 2 tweens it 10 units
 * over one second.
 */
using DG.Tweening;
using UnityEngine;

public class MoveTest : MonoBehaviour
{
    public int testMode;

    [ContextMenu("Test")]
    public void Test()
    {
        if (testMode == 0)
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * 10, ForceMode.Impulse);
        }
        else if (testMode == 1)
        {
            GetComponent<Rigidbody>().AddRelativeForce((Vector3.forward * 10),
                ForceMode.Impulse);
        }
        else if (testMode == 2)
        {
            transform.DOMove((transform.position + transform.forward * 10), 1);
        }
    }
}
