/// <summary>
/// Opens the pick system UI on first access. The UI builds the characters' picked items on Init and
/// again on each Refresh, in addition to the base subscriptions.
/// </summary>
public class PickerController : BattleController
{ 
    PickSystem pickSystem;

    public PickSystem PickSystem
    {
        get
        {
            if (pickSystem == null)
                pickSystem =(PickSystem)FacadeMgr.uiMgr.OpenUI(SystemType.PickedSystem);

            return pickSystem;
        }
    }

    public override void Init()
    {
        base.Init();
        PickSystem.CreateCharactersPickedItems();
    }

    public override void Refresh()
    {
        base.Refresh();
        
        PickSystem.CreateCharactersPickedItems();
    }

    public override void Dispose()
    {
        base.Dispose();
    }
}
