/*
 * The value bounds of one attribute per quality (PRICE.es3 "priceDic", keyed by attribute name):
 * a value in [min, max) is shown in that quality's colour.
 */
using System.Collections.Generic;

public class PriceConfig
{
    public class Bound
    {
        public double min;
        public double max;
    }

    public Dictionary<GameTypes.QualityType, Bound> qualityBound = new Dictionary<GameTypes.QualityType, Bound>();
}
