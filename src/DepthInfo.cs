/*
 * One depth (floor) of a map's card board: how many node cards it has, whether the start card is
 * chosen at random, and the node cards themselves.
 */
using System.Collections.Generic;

public class DepthInfo
{
    public int nodeNum;
    public DepthCreateType createType;
    public List<NodeInfo> infos = new List<NodeInfo>();
}
