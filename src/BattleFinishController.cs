/// <summary>
/// A battle controller with no behaviour beyond the base message subscriptions.
/// </summary>
public class BattleFinishController : BattleController
{
    public BattleFinishController() { }
}
