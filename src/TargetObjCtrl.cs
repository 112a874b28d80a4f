/*
 * Abstract base holding the combat stats of a target: reactive HP, shield, name, AP, speed and
 * movement, plus plain values for attack, elemental and status-effect stats.
 */
using UniRx;
using UnityEngine;

public abstract class TargetObjCtrl : MonoBehaviour
{
    public ReactiveProperty<double> ShieldHp; //护盾HP
    public ReactiveProperty<double> Hp;
    public ReactiveProperty<string> Name;
    public ReactiveProperty<double> AP;
    public double MAXHP;
    public double MAXAP;
    public double APR;
    /// <summary>
    /// IsGod sets this to 1 while a character is inside its zone and to 0 when the character
    /// leaves.
    /// </summary>
    public int isGod;
    public double ATK;
    public double MAG;
    public double HIT;
    private double rdm;
    private double rst;
    public bool isDead;
    /// <summary>
    /// Ratio of current to maximum HP; for example, 50 out of 200 gives 0.25.
    /// </summary>
    public double DeathRate => Hp.Value / MAXHP;
    public bool NoRDMCaculation;
    public bool NoRSTCaculation;
    /// <summary>
    /// The No flags make RDM and RST read as zero while keeping the stored value, which reads back
    /// again once the flag is cleared.
    /// </summary>
    public double RDM { get => NoRDMCaculation ? 0 : rdm; set => rdm = value; }
    public double RST { get => NoRSTCaculation ? 0 : rst; set => rst = value; }
    public double HAT = 1;

    public double ADV;
    public double CRI;
    public double MAS;
    public double SPR;
    public ReactiveProperty<double> SPD;
    public ReactiveProperty<double> MOV;

    public double Wind;
    public double Fire;
    public double Lighting;
    public double Ground;
    public double Water;
    public double Holy;
    public double Dark;
    public double Time;

    public double POISON;
    public double PARALYSIS;
    public double FREEZE;
    public double STONE;
    public double SILENCE;
    public double FRAILTY;
    public double DEATH;
    public double BLEED;
    public double HEAL;
    public double DAMD; //闪避
    public double CRIM; //暴击抗性
    public double CURE;
}
