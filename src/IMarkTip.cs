/*
 * Marker of the items and smart-tip views that carry marks; nothing is called through it.
 */
public interface IMarkTip
{
}
