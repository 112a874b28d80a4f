/*
 * Keeps an on-screen marker for a world object. The marker fades in as the player approaches and
 * is clamped to the screen edges. `Start` must run before `Update`, since it creates the marker UI
 * and caches the target's treasure component. Each update feeds the marker's opacity into the
 * manager's sound list, so the manager receives one value per visible marker per frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 表示一個標記。
/// </summary>
public class PropMarkView
{
    /// <summary>
    /// 標記關聯的 3D 物體
    /// </summary>
    public GameObject target;

    /// <summary>
    /// 標記圖示
    /// </summary>
    public GameObject mark;

    /// <summary>
    /// 標記的 RectTransform 元素。
    /// </summary>
    public RectTransform uguiElement;

    /// <summary>
    /// 標記的 Image 元素。
    /// </summary>
    public Image img;
    public GameObject player;
    /// <summary>
    /// Owner whose `playSounds` list receives this marker's opacity each update.
    /// </summary>
    private ExcavateMgr mgr;
    /// <summary>
    /// May be null when the target has no treasure component, in which case the excavation check is
    /// skipped.
    /// </summary>
    private TrapTreasure tt;

    /// <summary>
    /// 初始化標記。
    /// </summary>
    public void Start(ExcavateMgr mgr)
    {
        this.mgr = mgr;
        if (this.mark == null)
        {
            this.mark = ResourceMgr.CreateUIPrefab("PropMark", FacadeMgr.uiMgr.DynamiCanvas, false);
            this.uguiElement = this.mark.transform as RectTransform;
            this.img = this.mark.GetComponent<Image>();
        }
        tt = target.GetComponent<TrapTreasure>();
    }

    /// <summary>
    /// 更新標記。
    /// </summary>
    public void Update()
    {
        if (player == null)
        {
            // The player is looked up by tag until found, and `Update` does nothing before then.
            player = GameObject.FindWithTag("Player");
        }
        if (player == null)
        {
            return;
        }
       

        // 如果標記沒有關聯物體，隱藏標記並返回
        if (this.target == null)
        {
            this.mark.gameObject.SetActive(false);
            return;
        }

        // A treasure whose excavation time has reached zero hides its marker.
        if (tt!=null && tt.ExcavateTime == 0)
        {
            this.mark.gameObject.SetActive(false);
            return;
        }

        // 如果關聯物體不活躍，隱藏標記
        if (!this.target.activeSelf)
        {
            if (this.mark.activeSelf)
            {
                this.mark.SetActive(false);
            }
            return;
        }

        if (!this.mark.activeSelf)
        {
            this.mark.SetActive(true);
        }

        // 獲取目標物體的世界坐標
        Vector3 targetPos = this.target.transform.position;

        // 計算玩家與目標的距离，並計算透明度
        float distance = Vector3.Distance(player.transform.position, targetPos);
        // Example: at 10 units the alpha is (50 − 10) / 50 = 0.8. At 50 units or more it is 0, and
        // at 0 units it is 1.
        float alphaTarget = Mathf.Clamp01((50f - distance) / 50f);


        // 設置圖像的顏色透明度
        this.img.color = new Color(1f, 1f, 1f, alphaTarget);
        // Hidden markers return earlier and add nothing to the list.
        mgr.playSounds.Add(alphaTarget);

        // 將目標的世界位置轉換為螢幕坐標
        Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos);

        // 獲取螢幕的寬度和高度
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        // 限制坐標在螢幕範圍內
        screenPos.x = Mathf.Clamp(screenPos.x, 0f, screenWidth);
        // The clamp pins off-screen targets to the nearest screen edge, so the marker stays
        // visible there.
        screenPos.y = Mathf.Clamp(screenPos.y, 0f, screenHeight);

        // 更新 UI 元素的位置
        this.uguiElement.transform.position = screenPos;

    }
}
