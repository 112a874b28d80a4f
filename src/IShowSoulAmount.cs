/*
 * Marker: an ItemInterator that implements it gets an IShowSoulAmountView among its smart tips.
 */
public interface IShowSoulAmount
{
}
