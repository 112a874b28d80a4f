/*
 * Each frame, takes this object's position as screen coordinates and moves UI to the matching
 * world point of the main camera.
 */
using UnityEngine;

public class WorldToScreenPosition : MonoBehaviour {

    public RectTransform UI;

    void Update()
    {
        UI.transform.position = Camera.main.ScreenToWorldPoint(transform.position);
    }
	
}
