/*
 * Free-flying camera. Mouse motion sets an absolute rotation from accumulated angles, and WASD
 * moves the camera along its own axes, with a speed ramp while Shift is held. Setting isLocked
 * freezes the camera and releases the cursor.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour
{
    public bool isInverted;
    public bool isLocked;

        void Update()
    {
        // isCursorLocked holds the isLocked value last applied by LockHideCursor, so toggling
        // isLocked updates the cursor once and skips one frame of input.
        if (isLocked != isCursorLocked) {
            LockHideCursor();
            return;
        }

            if (!isLocked) {
                currY += Input.GetAxis("Mouse Y") * mouseSensitivity;
                currX += Input.GetAxis("Mouse X") * mouseSensitivity;

                Quaternion q;
                if (!isInverted) {
                     // Pitch is negated by default so that moving the mouse up tilts the view up;
                     // isInverted drops the negation.
                     q = Quaternion.Euler(currY*-1, currX, 0);
                }
                else {
                    q = Quaternion.Euler(currY, currX, 0);
                }

                transform.localRotation = q;
            }


        if (!isLocked)
        {
            Vector3 p = GetBaseInput();
            if (Input.GetKey(KeyCode.LeftShift))
            {
                totalRun += Time.deltaTime;
                // totalRun grows by deltaTime while Shift is held. After about one second W gives
                // z = 2 * 250 = 500 units per second, and after about three seconds totalRun is 4
                // and the axis hits the maxShift cap of 1000.
                p = p * totalRun * shiftAdd;
                p.x = Mathf.Clamp(p.x, -maxShift, maxShift);
                p.y = Mathf.Clamp(p.y, -maxShift, maxShift);
                p.z = Mathf.Clamp(p.z, -maxShift, maxShift);
            }
            else
            {
                // Halving with a floor of 1 returns the ramp to its start within a few frames of
                // releasing Shift.
                totalRun = Mathf.Clamp(totalRun * 0.5f, 1f, 1000f);
                p = p * mainSpeed;
            }

            p *= Time.deltaTime;
            Vector3 pp = transform.position;
            if (Input.GetKey(KeyCode.Space))
            {       
                transform.Translate(p); //If player wants to move on X and Z axis only??
                // Translate moves in local space, so a tilted view would change height; restoring
                // the old y keeps the move horizontal while Space is held.
                pp.x = transform.position.x;
                pp.z = transform.position.z;
                transform.position = pp;
            }
            else {
                transform.Translate(p);
            }
        }
    }

    public float mainSpeed = 100.0f;
    public float shiftAdd = 250.0f; 
    public float maxShift = 1000.0f;
    public float mouseSensitivity = 5.0f; 
    private float totalRun = 1.0f; 
    private bool isCursorLocked;
    private float currX;
    private float currY;

    private Vector3 GetBaseInput() { //returns the basic values, if it's 0 than it's not active.
        Vector3 p_Velocity = new Vector3();
        if (Input.GetKey(KeyCode.W))
        {
            p_Velocity += new Vector3(0, 0, 1);
        }
        if (Input.GetKey(KeyCode.S))
        {
            p_Velocity += new Vector3(0, 0, -1);
        }
        if (Input.GetKey(KeyCode.A))
        {
            p_Velocity += new Vector3(-1, 0, 0);
        }
        if (Input.GetKey(KeyCode.D))
        {
            p_Velocity += new Vector3(1, 0, 0);
        }
        return p_Velocity;
    }

    private void Awake()
    {
        LockHideCursor();
    }

    public void LockHideCursor() {
        if (!isLocked)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            isCursorLocked = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            isCursorLocked = true;
        }
    }
}
