/*
 * Fills one save row by loading the "globalValue" key with ES3 from the named file in
 * AppConst.savePath into a GameDataMgr. It shows the map name and icon, gold, skill points,
 * warrior coin, finish flag and time, and one TeamItem per on-field character. Any exception while
 * doing so hides the row, so one unreadable file does not stop the list. Autosave rows are tinted
 * green, and hovering shows a selection arrow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SaveItem : MonoBehaviour, IPointerExitHandler,IPointerEnterHandler
{
    public Image mapIcon;
    public Text saveName;
    public Text gold;
    public Text soul;
    public Text skill;
    public Transform layout;
    public GameObject itemPrefab;
    public GameDataMgr tempData;
    public string fullpath;
    public List<GameObject> createItem;
    public GameObject finishObj;
    public Text finishText;
    public bool isAutoSave;
    public void SetSaveHitstory(string savename)
    {
        if (createItem != null) {
            Utility.ResetCache(createItem);
        }
        var path = Path.Combine(AppConst.savePath, savename);
        try
        {
             tempData = ES3.Load<GameDataMgr>("globalValue", path);
        
            var saveNames = savename;
            // Drops the last extension: "save_3.es3" becomes "save_3", then "<ShowName>\nsave_3"
            // when the map config is found.
            if (savename.Contains("."))
            {
                int index = savename.LastIndexOf(".");
                saveNames = savename.Remove(index);
            }

            if (tempData.currentMapRootName != null)
            {
                var mapConfig = ConfigInfo.GetMapConfig(tempData.currentMapRootName.Value);

                if (mapConfig != null)
                {
                    saveNames = mapConfig.ShowName + "\n" + saveNames;
                }
            }
        
           
            // Only entries with a positive value create a row. The TeamItem is filled only when
            // that id is in mapCharacterInfos, otherwise it stays empty.
            foreach (var item in tempData.onfightDatas)
            {
                if (item.Value > 0)
                {
                    GameObject cube = ResourceMgr.CreateUIPrefab(itemPrefab, layout, false);
                    var teamItem = cube.GetComponent<TeamItem>();
                    if (item != null && tempData.mapCharacterInfos.ContainsKey(item.Value))
                    {
                        teamItem.SetData(tempData.mapCharacterInfos[item.Value]);
                    }
                    
                }
            }

            gold.text = tempData.money.Value.ToString();
            soul.text = tempData.skillPoint.Value.ToString();
            skill.text = tempData.GetCoin(GameTypes.JobType.战士).ToString();
            saveName.text = saveNames;
            var iconConfig = tempData.currentMapRootName != null ? ConfigInfo.GetMapConfig(tempData.currentMapRootName.Value) : null;
            if (iconConfig != null)
            {
                mapIcon.sprite = ResourceMgr.LoadSprite(iconConfig.icon);
            }
            finishObj.SetActive(tempData.isOverGame);
            finishText.text=tempData.OverGameTime.ToString();

            // For autosaves the shown name is replaced by the second '_' part: "A_B_C" shows "B",
            // dropping the map line. A name without '_' throws here, and the catch hides the row.
            isAutoSave = savename.Contains("(autosave)");
            if (isAutoSave)
            {
                GetComponent<Image>().color = Color.green;
                saveName.text = saveNames.Split('_')[1];
            }
        }
        catch (Exception e)
        {
            // The exception is only logged; the row is hidden rather than left half-filled.
            Debug.Log(e.ToString());
            gameObject.SetActive(false);
        }
      
      

      
       

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Utility.CreateSelectArrowing(this.transform, "SelectArrow");
    }
}
