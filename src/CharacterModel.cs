/*
 * Serializable record of one character: id, icon, name, sex, a set of double values and a level
 * that starts at 1.
 */
using UnityEngine;
[System.Serializable]
public class CharacterModel
{
    public int playerId ;
    public Sprite icon ;

    public string playerName ;
    public int sex;
    public double HP ;
    public double ATK ;
    public double MAG ;
    public double HIT ;
    public double RDM ;
    public double RST ;
    public double AVG ;
    public double SPD ;
    public double Wind ;
    public double Fire;
    public double Lighting ;
    public double Ground ;
    public double Water ;
    public double Holy ;
    public double Dark ;
    public double Time ;

    public double HpAcc  ;
    public double ATKAcc  ;
    public double MAGAcc  ;
    public double HITAcc  ;
    public double RDMAcc  ;
    public double RSTAcc  ;
    public double AVGAcc  ;
    public double SPDAcc ;
    /// <summary>
    /// CharacterCreatorTool copies into this class by field name, so a field added here needs a
    /// same-named public field there.
    /// </summary>
    public int level = 1;
}
