/*
 * Stand-in for the Pony Triad card-duel asset (outside code, built into the game's assembly as
 * asset scripts are); holds only what src calls.
 *
 * The state of one card duel: whose turn it is, how many cards lie on the 3x3 board and, once it
 * is full, who won.
 */
namespace PonyTriad.Model
{
    public class Game
    {
        public const int Size = 3;

        public PlayerNumber Turn = PlayerNumber.One;
        public int Placed;
        public PlayerNumber Winner;

        public bool IsOver
        {
            get { return Placed >= Size * Size; }
        }
    }
}
