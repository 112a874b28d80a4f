/*
 * Fixed serialized card list with random draws that never change it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CardList", menuName = "Pony Triad/CardList")]
public class CardLevelDefinition : ScriptableObject
{
    [SerializeField] CardDefinition[] cardDataArray;

  
    /// <summary>
    /// Get a random card from the array.
    /// </summary>
    /// <returns></returns>
    public CardDefinition GetRandomCard()
    {

        // Utility.RollIndex picks the index over the range 0 to the array length.
        int index = Utility.RollIndex(0, cardDataArray.Length);
        return cardDataArray[index];

    }

    /// <summary>
    /// Get a custom number of cards from the array.
    /// </summary>
    /// <param name="_cardToDrawNumber"></param>
    /// <returns></returns>
    public CardDefinition[] GetRandomCard(int _cardToDrawNumber)
    {

        // Each slot rolls independently, so the same card may be drawn several times; a count of 0
        // returns an empty array.
        CardDefinition[] drawnCards = new CardDefinition[_cardToDrawNumber];

        for (int i = 0; i < drawnCards.Length; i++)
        {

            int index = Utility.RollIndex(0, cardDataArray.Length);
            drawnCards[i] = cardDataArray[index];

        }

        return drawnCards;

    }
}
