/*
 * Opens each UI type in the uis list when the object starts, through Utility.CreateFrameDo with an
 * index callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenSystemOnStart : MonoBehaviour
{
    public List<SystemType> uis;
    
    void Start()
    {
        Utility.Instance.CreateFrameDo(uis.Count, (index) =>
        {
            FacadeMgr.uiMgr.OpenUI(uis[index]);
        });
    }
}
