/*
 * Builds and drives one selectable map entry in the chapter list. CreateChapter instantiates a
 * prefab, finds its label and images, installs a change callback, and then assigns Mrp, which runs
 * that callback to fill the label and preview image. Pointer enter and exit show and hide a
 * selection arrow, and a click selects the entry. A static field remembers the last entry
 * selected, so its highlight material can be cleared when another entry is chosen.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChapterItem : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler, IPointerClickHandler
{
    public static ChapterItem CreateChapter(string mrpName)
    {
        GameObject info = ResourceMgr.CreateObj("GUIs/ChapterSystem/MapItem");
        info.name = mrpName;
        ChapterItem item = info.GetComponent<ChapterItem>();
        item.nameText = Utility.FindChild<Text>(item.transform, "Text");
        item.view = Utility.FindChild<Image>(item.transform, "view");
        item.up = Utility.FindChild<Image>(item.transform, "up");
        // The callback has to be installed before Mrp is assigned below, because that assignment
        // is what fills the label and image. If the map point is null, the new object is destroyed
        // instead.
        item.OnMapInfoChanged = (pre, next) =>
        {
            if (next == null)
            {
                Destroy(item.gameObject);
                return;
            }
            item.map = ConfigInfo.GetMapConfig(next.mapName);
            item.nameText.text = item.map.ShowName;

            // The sprite is looked up by the object name, which was set to mrpName. If no sprite
            // is found, the prefab's existing sprite stays in place.
            Sprite sprite = ResourceMgr.LoadSpriteFromStreamingAssets("Sprites/Chapters/" + item.name, ".jpeg");
            if (sprite != null)
            {
                item.view.sprite = sprite;
            }
        };
        item.Mrp = MonoSingleton<MapManager>.Instance.GetMap(mrpName);
        return item;
    }
    public MapConfig map;
    public Image view;
    public Image up;
    public Text nameText;
    private Action<MapRootPoint, MapRootPoint> OnMapInfoChanged;
    private MapRootPoint mrp;
    public MapRootPoint Mrp {
        get { return mrp; }
        set {
            // The callback fires before the field changes, so it receives the old point as pre and
            // the new one as next.
            if(OnMapInfoChanged != null)
                OnMapInfoChanged.Invoke(mrp,value);
            mrp = value;
        } 
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        Utility.CreateSelectArrowing(transform, "SelectArrow");
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        SelectItem();
    }
    public void SelectItem()
    {
        SetSelect();
        // The selection is also written into shared game data, so other code reading
        // currentMapRootName sees this map.
        FacadeMgr.gameData.currentMapRootName.Value = mrp.mapName;
    }
    /// <summary>
    /// This field is shared by every instance. It is null until the first selection.
    /// </summary>
    static ChapterItem currentClick;
    public void SetSelect()
    {
        if (currentClick != null)
        {
            // The previous entry's highlight is removed before this entry is marked, so a newly
            // selected entry clears the highlight of the one before it.
            currentClick.view.material = null;
        }
        currentClick = this;
        currentClick.view.material = ResourceMgr.Load<Material>("Materials/Selecting", false);
    }
}
