/// <summary>
/// A scene singleton whose Initialize override does nothing.
/// </summary>
public class InGame : MonoSingleton<InGame>
{
    protected override void Initialize()
    {
    }
}
