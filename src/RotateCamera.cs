/*
 * Each frame turns this object by mouse movement, then copies the main camera's pitch and yaw onto
 * it, zeroing roll.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour {

    // Mouse rotate speed:
    private float MouseRotateSpeed = 80f;


    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
    void Update()
    {
        //Mouse:
        float roX = Input.GetAxis("Mouse X") * MouseRotateSpeed * Time.deltaTime;
        float roY = Input.GetAxis("Mouse Y") * MouseRotateSpeed * Time.deltaTime;
        // Mouse Y is negated so that moving the mouse up pitches upward.
        transform.Rotate(-roY, roX, 0);
        Vector3 direction = Camera.main.transform.eulerAngles;
        transform.eulerAngles = new Vector3(direction.x, direction.y, 0);
    }
}
