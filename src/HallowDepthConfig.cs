/*
 * The hallow placed at a board node ("" when it has been taken).
 */
public class HallowDepthConfig
{
    public string hallowId;

    public HallowDepthConfig()
    {
    }

    public HallowDepthConfig(string hallowId)
    {
        this.hallowId = hallowId;
    }
}
