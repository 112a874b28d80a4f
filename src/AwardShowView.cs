/*
 * Singleton panel, created on demand, that lists collected rewards with one row per prop id.
 * AddDropCreate either adds the incoming count to an existing row's running total and refreshes
 * that row, or records the count, builds a row from preitem under layout, attaches an
 * AwardInterator and shows it. Both dictionaries share the same keys and are cleared together on
 * destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class AwardShowView : MonoBehaviour 
{
    private static AwardShowView instance;
    public static AwardShowView Instance
    {
        get
        {
            if (instance == null)
            {
                // The panel is built from this prefab path under the UI canvas on first access, or
                // again after the previous one was destroyed.
                instance = ResourceMgr.CreateUIPrefab("AwardShowView/AwardShowView", FacadeMgr.uiMgr.Canvas, false).GetComponent<AwardShowView>();
            }
            return instance;
        }
    }

    //保存创建物
    public Dictionary<string, int> propCreates = new Dictionary<string, int>();
    public Dictionary<string, AwardInterator> AwardInterators = new Dictionary<string, AwardInterator>();

    public Transform layout;
    public GameObject preitem;


    public class AwardShow
    {
        public string propId;
        public int num;
    }

    public void AddDropCreate(AwardShow ass)
    {
        if (propCreates.ContainsKey(ass.propId))
        {
            propCreates[ass.propId] += ass.num;
            // The caller's object is overwritten with the running total before display, e.g. 3 and
            // then 2 of one prop shows 5.
            ass.num = propCreates[ass.propId];
            AwardInterators[ass.propId].SetView(ass);
        }
        else
        {
            propCreates.Add(ass.propId, ass.num);
            var itemUI = ResourceMgr.CreateUIPrefab(preitem, layout, false);
            var interator = itemUI.AddComponent<AwardInterator>();
            interator.SetView(ass);
            AwardInterators.Add(ass.propId, interator);
            itemUI.SetActive(true);
        }
    }

    void OnDestroy()
    {
        propCreates.Clear();
        AwardInterators.Clear();
    }
}
