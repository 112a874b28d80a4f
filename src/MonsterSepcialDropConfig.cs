/*
 * A bonus award offered for a monster group: shown with SpriteImg in the colour of quality, its
 * drops are granted when the battle is won within maxSecondTime seconds.
 */
using System.Collections.Generic;

public class MonsterSepcialDropConfig
{
    /// <summary>
    /// num times all props of sub group dropSubName of drop table dropId.
    /// </summary>
    public class Drop
    {
        public string dropId;
        public string dropSubName;
        public int num = 1;
    }

    public string SpriteImg;
    public GameTypes.QualityType quality;
    public int maxSecondTime;
    public List<Drop> drops = new List<Drop>();
}
