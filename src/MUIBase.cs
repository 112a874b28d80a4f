/*
 * Base of every screen. UiName (the screen's SystemType), HideBack, StaticWindow and NoDispose are
 * set on the screen's view. Awake runs OnAwake, whose base registers the screen with the UI manager
 * under UiName and moves it to its canvas; Start and Update run OnStart and OnUpdate. Open shows the
 * screen on top, pushes it on the manager's stack (a StaticWindow HUD stays off it, so Escape never
 * pops one and it never counts as an open screen) and makes it the top UI; Close hides it. The
 * command helper's registrations and the manager's entry are removed when the screen is destroyed.
 */
using UnityEngine;

public class MUIBase : MonoBehaviour
{
    public SystemType UiName;
    public bool HideBack;
    public bool StaticWindow;
    public bool NoDispose;

    protected CommandMgr command = new CommandMgr();

    private void Awake()
    {
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    private void Update()
    {
        OnUpdate();
    }

    public virtual void OnAwake()
    {
        FacadeMgr.uiMgr?.AddUI(this);
        ChangeCanvas();
    }

    public virtual void OnStart()
    {
    }

    public virtual void OnUpdate()
    {
    }

    // A screen that lives on another canvas than the one it was opened under moves itself here.
    protected virtual void ChangeCanvas()
    {
    }

    public virtual void Open(params object[] parms)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        if (FacadeMgr.uiMgr != null)
        {
            if (!StaticWindow)
            {
                FacadeMgr.uiMgr.PushUI(this);
            }
            FacadeMgr.uiMgr.CavansTopUI = this;
        }
    }

    // PopUI has already taken the screen off the stack; a screen closed otherwise stays there
    // hidden, and PopUI and GetStackCount skip hidden entries.
    public virtual void Close(params object[] parms)
    {
        gameObject.SetActive(false);
        if (FacadeMgr.uiMgr != null && ReferenceEquals(FacadeMgr.uiMgr.CavansTopUI, this))
        {
            FacadeMgr.uiMgr.CavansTopUI = null;
        }
    }

    public virtual void Refresh(params object[] parms)
    {
    }

    public virtual void OnDestroy()
    {
        command.Dispose();
        if (FacadeMgr.uiMgr != null && ReferenceEquals(FacadeMgr.uiMgr.GetUI(UiName), this))
        {
            FacadeMgr.uiMgr.RemoveUI(UiName);
        }
    }
}
