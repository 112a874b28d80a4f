/*
 * The line-tension bar shown while a fish is pulled (view "Alerts/FishBiteEnergy"); all of its
 * behaviour is ProcessingView's.
 */
namespace Lorsario.Scripts.OtherSystem
{
    public class FishBiteEnergy : ProcessingView<FishBiteEnergy>
    {
    }
}
