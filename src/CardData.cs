/*
 * Card record filled from a prop config: texts, icon path, quality, the prop id it came from and
 * one CardPower per side.
 */
using UnityEngine;

public class CardData
{
    public string des;
    public string cnName;
    public string egName;
    public string spriteIcon;
    public GameTypes.QualityType Quality;
    public string propId;
    [Header("Up")]
    public CardPower powerUp;
    [Header("Down")]
    public CardPower powerDown;
    [Header("Left")]
    public CardPower powerLeft;
    [Header("Right")]
    public CardPower powerRight;
}
