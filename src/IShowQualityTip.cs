/*
 * Marker: an ItemInterator that implements it gets an IShowQualityView among its smart tips.
 */
public interface IShowQualityTip
{
}
