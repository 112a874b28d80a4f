/*
 * One cell of the card duel's board (row, column) and the card lying on it, if any.
 */
using UnityEngine;

public class CardBoardPartView : MonoBehaviour
{
    public int row;
    public int column;
    public CardView Card;
}
