/*
 * The price row of one prop kind (PRICE.es3 "qualityPriceDic", keyed by PropFuc). The game only
 * loads it; no member is read.
 */
public class QualityPriceConfig
{
}
