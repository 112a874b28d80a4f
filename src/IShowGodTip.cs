/*
 * Marker: an ItemInterator that implements it gets an IShowGodView among its smart tips.
 */
public interface IShowGodTip
{
}
