/// <summary>
/// Wraps an EquipData with a bonus value and a flag. ToString gives the item's propId or "", and +
/// joins two such strings, treating null operands as "".
/// </summary>
public class RuneMagicData
{
    public EquipData equipData;
    public int addAttPre = 0;
    public bool IsRunMagic;

    public override string ToString()
    {
        return equipData != null ? equipData.propId : "";
    }

    public RuneMagicData(EquipData equipData)
    {
        this.equipData = equipData;
    }

    public static string operator +(RuneMagicData l, RuneMagicData r)
    {
        var lstr = l == null ? "" : l.ToString();
        var rstr = r == null ? "" : r.ToString();
        return lstr + rstr;
    }
}
