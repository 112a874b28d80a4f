/*
 * A card of a card list (CardLevelDefinition): the card prop it stands for.
 */
using System;

[Serializable]
public class CardDefinition
{
    public string propId;
}
