/*
 * The number on one side of a card. Sides are compared by value; Ace is the strongest and shows
 * as "A", every other power shows its number.
 */
public enum CardPower
{
    One = 1,
    Two,
    Three,
    Four,
    Five,
    Six,
    Seven,
    Eight,
    Nine,
    Ace
}
