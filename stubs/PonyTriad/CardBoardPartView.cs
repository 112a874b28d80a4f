/*
 * Stand-in for the Pony Triad card-duel asset (outside code, built into the game's assembly as
 * asset scripts are); holds only what src calls.
 *
 * One cell of the card duel's board (row, column) and the card lying on it, if any.
 */
using UnityEngine;

public class CardBoardPartView : MonoBehaviour
{
    public int row;
    public int column;
    public CardView Card;
}
