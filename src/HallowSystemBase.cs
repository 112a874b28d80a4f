/*
 * Serves as the base panel for hallow views. ShowHallow reads the current node's hallow id from
 * game data, shows it in hallowSlot, and sets IsOpen on both animators. When there is a hallow, it
 * also puts the prop icon's texture on the material of ani2's renderer. It then passes the id to
 * OnShowInfo so subclasses can fill in text. The view refreshes on Open and half a second after a
 * HallowChanged message while active. Close broadcasts OnHallowClose and TipObjExit, and reverses
 * the board's HideLogin call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 遗物系统
/// </summary>
public class HallowSystemBase : MUIBase
{
    public Button leave;

    public Text desc;

    public Animator ani;

    public Animator ani2;

    public Material mat;

    public PropConfig pc;

    public HallowItemSlot hallowSlot;

    private GameObject login;

    private string hallowId;

    public override void OnAwake()
    {
        base.OnAwake();
        // This must run before ShowHallow, which writes the icon texture into mat.
        // Renderer.material returns an instance owned by this renderer, so the texture change does
        // not touch the shared asset.
        mat = ani2.GetComponent<Renderer>().material;
        ShowHallow();
        leave.onClick.AddListener(() => { Close(); });
        command.AddMessage(Commands.HallowChanged, this, OnPropChanged);
    }

    void OnPropChanged(params object[] parms)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Utility.Instance.WaitForSecond(0.5f, () => { ShowHallow(); });
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        InGameMgr.Board.HideLogin();
        ShowHallow();
    }

    private void ShowHallow()
    {
        // A null or empty id means no hallow: the slot is cleared and both animators are closed.
        // OnShowInfo still receives that value.
        hallowId = FacadeMgr.gameData.GetCurrentNodeHallow();

        if (!string.IsNullOrEmpty(hallowId))
        {
            hallowSlot.SetView(hallowId);

            pc = HallowConfig.GetConfig(hallowId).GetProp();

            ani.SetBool("IsOpen", true);

            ani2.SetBool("IsOpen", true);

            mat.SetTexture("_MainTex", pc.Icon.texture);
        }
        else
        {
            hallowSlot.SetView("");
            ani.SetBool("IsOpen", false);

            ani2.SetBool("IsOpen", false);
        }

        OnShowInfo(hallowId);
    }

    /// <summary>
    /// Override point for subclasses; the base does nothing.
    /// </summary>
    protected virtual void OnShowInfo(string hallowId)
    {
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        command.SendMessage(Commands.OnHallowClose, this);
        command.SendMessage(Commands.TipObjExit, this);
        InGameMgr.Board.ShowLogin();
    }
}
