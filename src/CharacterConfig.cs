using F8Framework.Core;
using UnityEngine;


public class CharacterConfig
{
    public string Id;//id
    public Sprite Icon;//icon
    public string Name;//名称
    public string Desc;//描述
    public GameTypes.QualityType quality;
    public GameObject prefab;

    public double MAXHP;//hpmax
    public double ATK;//atk
    public double MAG;//mag
    public double RDM;//rdm
    public double RST;//rst
    public double ADV;//adv
    public double SPD;//spd
    public double HIT;//hit
    public GameTypes.JobType job;
    public double Wind;//wind
    public double Fire;//fire
    public double Lighting;
    public double Ground;//ground
    public double Water;//water
    public double Holy;//holy
    public double Dark;//dark
    public double Time;//time

    public double HpAcc=0;
    public double ATKAcc=0;
    public double MAGAcc=0;
    public double RDMAcc=0;
    public double RSTAcc=0;
    public double ADVAcc=0;
    public double HITAcc=0;
}
