/*
 * Marker: an ItemInterator that implements it gets an IShowFaceView among its smart tips.
 */
public interface IShowFaceTip
{
}
