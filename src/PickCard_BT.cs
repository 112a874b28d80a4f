/*
 * The card duel AI's tree task: from what TTAIController worked out for its turn, picks the card
 * to play and the free cell to put it on. The first free cell next to a player's card that a hand
 * card's strongest side on that edge beats is taken with that card; with none, the card strongest
 * on its upper side goes on the first free cell. Fails when there is no free cell or no card.
 */
using BehaviorDesigner.Runtime.Tasks;

public class PickCard_BT : Action
{
    public override TaskStatus OnUpdate()
    {
        var ai = TTAIController.Instance;
        if (ai == null || ai.canPusCardViews == null || ai.canPusCardViews.Count == 0 || ai.aiOnHandCards.Count == 0)
        {
            return TaskStatus.Failure;
        }
        foreach (var part in ai.canPusCardViews)
        {
            var card = Beats(ai, ai.UpMax, 0, part.row - 1, part.column, 1)
                ?? Beats(ai, ai.DownMax, 1, part.row + 1, part.column, 0)
                ?? Beats(ai, ai.LeftMax, 2, part.row, part.column - 1, 3)
                ?? Beats(ai, ai.RightMax, 3, part.row, part.column + 1, 2);
            if (card != null)
            {
                return Select(ai, card, part);
            }
        }
        return Select(ai, ai.UpMax, ai.canPusCardViews[0]);
    }

    /// <summary>
    /// The card when the cell at (row, column) holds a player's card whose facing side it beats.
    /// </summary>
    static CardView Beats(TTAIController ai, CardView card, int side, int row, int column, int opposite)
    {
        var other = ai.GetArea(row, column);
        if (other != null && ai.currentEnemyBoardState.Contains(other) && card.GetValue(side) > other.Card.GetValue(opposite))
        {
            return card;
        }
        return null;
    }

    static TaskStatus Select(TTAIController ai, CardView card, CardBoardPartView part)
    {
        ai.currentSelectCard = card;
        ai.currentSelectPusView = part;
        return TaskStatus.Success;
    }
}
