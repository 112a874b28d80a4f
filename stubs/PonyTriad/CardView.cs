/*
 * Stand-in for the Pony Triad card-duel asset (outside code, built into the game's assembly as
 * asset scripts are); holds only what src calls.
 *
 * A card of the card duel, in a hand or on the board: its side powers and the player who owns it
 * now. Placing it (Pus) is a move of the GameController's match.
 */
using UnityEngine;

public class CardView : MonoBehaviour
{
    public CardData data;
    public PlayerNumber PlayerOwner;

    /// <summary>
    /// The power on a side: 0 up, 1 down, 2 left, 3 right.
    /// </summary>
    public int GetValue(int side)
    {
        switch (side)
        {
            case 0:
                return (int)data.powerUp;
            case 1:
                return (int)data.powerDown;
            case 2:
                return (int)data.powerLeft;
            default:
                return (int)data.powerRight;
        }
    }

    public void Pus(CardBoardPartView part)
    {
        GameController.Instance.PlayCard(this, part);
    }
}
