/*
 * Shows an on-screen marker for a world object. The marker fades in as the player approaches and
 * is clamped to the screen edges. `Start` must run before `Update`, because it creates the marker
 * and finds the player by tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SearchView
{
    public GameObject target;
    public GameObject mark;
    public RectTransform uguiElement;
    public Image img;
    public Transform player;

    public void Start()
    {
        if (this.mark == null)
        {
            this.mark = ResourceMgr.CreateUIPrefab("PropMark", FacadeMgr.uiMgr.DynamiCanvas, false);
            this.uguiElement = this.mark.transform as RectTransform;
            this.img = this.mark.GetComponent<Image>();
        }
        // The player is looked up once here and never again, so a player spawned after `Start` is
        // not picked up.
        player = GameObject.FindWithTag("Player").transform;
    }

    public void Update()
    {
        // `Update` expects `target` to be set. An inactive target hides the marker and skips
        // positioning.
        if (!this.target.gameObject.activeSelf)
        {
            if (this.mark.gameObject.activeSelf)
            {
                this.mark.gameObject.SetActive(false);
            }
            return;
        }

        if (!this.mark.gameObject.activeSelf)
        {
            this.mark.gameObject.SetActive(true);
        }

        Vector3 targetPos = this.target.transform.position;

        float distance = Vector3.Distance(player.position, targetPos);
        // Example: a target 25 units away gives alpha 0.5. Beyond 50 units the marker is fully
        // transparent but stays active.
        float alphaTarget = Mathf.Clamp01((50f - distance) / 50f);

        this.img.color = new Color(1f, 1f, 1f, alphaTarget);

        Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos);

        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        // Targets off screen are pinned to the nearest edge, and targets behind the camera are
        // clamped the same way.
        screenPos.x = Mathf.Clamp(screenPos.x, 0f, screenWidth);
        screenPos.y = Mathf.Clamp(screenPos.y, 0f, screenHeight);

        this.uguiElement.transform.position = screenPos;
    }
}
