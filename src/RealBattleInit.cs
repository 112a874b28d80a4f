/// <summary>
/// An empty class that declares no fields, methods or behaviour.
/// </summary>
public class RealBattleInit
{
    
}
