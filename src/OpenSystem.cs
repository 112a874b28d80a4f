/*
 * Opens one UI panel through FacadeMgr.uiMgr, triggered by clicking this GameObject's Button or
 * pressing KeyCode; both paths call Active.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class OpenSystem : MonoBehaviour
{
    public SystemType OpenUIName;
    public Button open;
    public KeyCode KeyCode;
    public bool UseReActive = false;
    private void Start()
    {
        // Replaces any Inspector-assigned Button; with none here, only the key triggers Active.
        open = this.GetComponent<Button>();
        open?.OnClickAsObservable().Subscribe(x =>
        {
            Active();
        }).AddTo(this); 
    }
    void Active()
    {
        // Otherwise Active toggles: a missing or hidden panel is opened, a visible one closed.
        if (!UseReActive)
        {
            FacadeMgr.uiMgr.OpenUI(OpenUIName);
            return;
        }

        if (FacadeMgr.uiMgr.GetUI(OpenUIName) == null)
        {
            FacadeMgr.uiMgr.OpenUI(OpenUIName);
            return;
        }
        if (FacadeMgr.uiMgr.GetUI(OpenUIName).gameObject.activeSelf)
        {
            FacadeMgr.uiMgr.CloseUI(OpenUIName);
            return;
        }
        FacadeMgr.uiMgr.OpenUI(OpenUIName);
    }
    void Update()
    {
        if (InputManager.GetKeyDown(KeyCode))
        {
            Active();
        }
    }
}
