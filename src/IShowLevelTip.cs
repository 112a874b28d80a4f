/*
 * Marker: an ItemInterator that implements it gets an IShowLevelView among its smart tips.
 */
public interface IShowLevelTip
{
}
