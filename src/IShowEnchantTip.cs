/*
 * Marker: an ItemInterator that implements it gets an IShowEnchantView among its smart tips.
 */
public interface IShowEnchantTip
{
}
