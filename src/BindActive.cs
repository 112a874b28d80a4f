/*
 * Shows or hides bindData, according to the active flag, whenever ActiveSystemWheel is broadcast.
 * It stops listening when destroyed.
 */
using UnityEngine;

public class BindActive : MonoBehaviour
{
   

    // Use this for initialization
    public void Awake()
    {
      FacadeMgr.AddMessage(Commands.ActiveSystemWheel,this,OnOpenSystemWheel);   
    }


    /// <summary>
    /// Message parameters are ignored, so the state applied is always the serialized active value.
    /// </summary>
    private void OnOpenSystemWheel(object[] parms)
    {
        bindData.SetActive(active);
    }
    
    private void OnDestroy()
    {   
        FacadeMgr.RemoveMessage(Commands.ActiveSystemWheel, this);
    }

    public bool active;
    public GameObject bindData;
}
