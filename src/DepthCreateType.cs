/*
 * How a depth's start card is chosen: the first node's card (Fixed) or a random one.
 */
public enum DepthCreateType
{
    Fixed,
    random
}
