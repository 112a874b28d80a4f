/*
 * Drives a UI compass. Each frame it turns a pointer around Z to match the camera's horizontal
 * heading and writes the player's X and Z, truncated to integers, into a label. The object hides
 * itself in Awake unless game data contains prop "1343".
 */
using UnityEngine;
using UnityEngine.UI;

public class Compass : MonoBehaviour
{
    public Transform compassPointer;
    public Transform playerTransform;
    public Transform CameraTransfrom;
    public Text lr;
    private void Awake()
    {
        if (!FacadeMgr.gameData.ContainProp("1343"))
        {
            gameObject.SetActive(false);
        }
    }
    void Update()
    {
        CompassDir();
        CompassLR();
    }
    private void CompassLR()
    {
        // Player and camera are found by tag only while missing, so the lookup repeats each frame
        // until they exist and then stops.
        if (playerTransform == null)
        {
            playerTransform = GameObject.FindWithTag("Player")?.transform;
        }
        if (playerTransform == null)
        {
            return;
        }
        // Casting truncates toward zero, so x = -3.7 and z = 12.9 give "-3-12".
        lr.text = string.Format("{0}-{1}", (int)playerTransform.position.x, (int)playerTransform.position.z);
    }
    private void CompassDir()
    {
        if (CameraTransfrom == null)
        {
            CameraTransfrom = GameObject.FindWithTag("MainCamera")?.transform;
        }
        if (CameraTransfrom == null)
        {
            return;
        }
        Vector3 forward = CameraTransfrom.forward;
        // Atan2(x, z) measures the heading from world +Z toward +X: forward (1,0,0) gives 90° and
        // (0,0,-1) gives 180°. The y part is ignored, so camera pitch does not move the pointer.
        float rotation = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
        // 旋转UI指针
        compassPointer.rotation = Quaternion.Euler(0f, 0f, rotation);
    }
}
