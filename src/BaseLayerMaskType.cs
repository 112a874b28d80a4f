/*
 * The battle layers of units: players' models are put on layer 31, monsters' on layer 30.
 */
public enum BaseLayerMaskType
{
    Enemy = 30,
    PlayerSelf = 31
}
