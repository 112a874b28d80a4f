/*
 * Stand-in for the Pony Triad card-duel asset (outside code, built into the game's assembly as
 * asset scripts are); holds only what src calls.
 *
 * The card duel (3x3 board, two hands). StartGame deals player one the card props in playerCards
 * and player two as many cards drawn from the pool of the card level the game chose
 * (gameData.CardLevel: its CARDGROUPAI row and the opponent's saved cards, as CardLevelData builds
 * it), then player one moves. A card placed next to an opponent's card takes it over when its
 * touching side is higher.
 * Turns alternate until the board is full; on player two's turn the AI is told (Commands.AI行动).
 * At the end a win adds the card level's event, the winner may take one of the loser's cards and
 * the card pick screen opens again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PonyTriad.Model;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// One row of the board.
    /// </summary>
    [Serializable]
    public class VerticalListableAreas
    {
        public CardBoardPartView[] parts;

        public CardBoardPartView this[int column]
        {
            get { return parts[column]; }
        }
    }

    /// <summary>
    /// A player's hand.
    /// </summary>
    [Serializable]
    public class HandView
    {
        public List<CardView> cards = new List<CardView>();

        public List<CardView> GetCardHand()
        {
            return cards;
        }
    }

    public static GameController Instance { get; private set; }

    public List<string> playerCards = new List<string>();
    public HandView playerOneView = new HandView();
    public HandView playerTwoView = new HandView();
    private VerticalListableAreas[] areas = new VerticalListableAreas[0];
    private Game game;
    private List<CardData> enemyCards = new List<CardData>();
    private List<GameObject> pickCards = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
        FacadeMgr.AddMessage(Commands.PickCard, this, OnPickCard);
        FacadeMgr.AddMessage(Commands.NPCPickCard, this, OnNpcPickCard);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.PickCard, this);
        FacadeMgr.RemoveMessage(Commands.NPCPickCard, this);
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public VerticalListableAreas[] GetAreaList()
    {
        return areas;
    }

    public Game GetGameData()
    {
        return game;
    }

    public void StartGame()
    {
        game = new Game();
        areas = new VerticalListableAreas[Game.Size];
        for (int row = 0; row < Game.Size; row++)
        {
            areas[row] = new VerticalListableAreas { parts = new CardBoardPartView[Game.Size] };
            for (int column = 0; column < Game.Size; column++)
            {
                var part = new GameObject("Area" + row + column).AddComponent<CardBoardPartView>();
                part.transform.SetParent(transform, false);
                part.row = row;
                part.column = column;
                areas[row].parts[column] = part;
            }
        }
        Deal(playerOneView, playerCards.Select(CardConfig.GetCardDataByName), PlayerNumber.One);
        var enemyDeck = new CardLevelData();
        enemyDeck.InitCardlevelData(ConfigInfo.GetCardGroupAIConfig(FacadeMgr.gameData.CardLevel));
        enemyCards = playerCards.Select(id => enemyDeck.GetRandomCard()).ToList();
        Deal(playerTwoView, enemyCards, PlayerNumber.Two);
    }

    /// <summary>
    /// Puts the card of the player whose turn it is on a free cell, takes over the weaker
    /// neighbours and passes the turn. False when the move is not allowed.
    /// </summary>
    public bool PlayCard(CardView card, CardBoardPartView part)
    {
        if (game == null || game.IsOver || card == null || part == null || part.Card != null || card.PlayerOwner != game.Turn)
        {
            return false;
        }
        Hand(card.PlayerOwner).cards.Remove(card);
        part.Card = card;
        card.transform.SetParent(part.transform, false);
        TakeOver(part, -1, 0, 0, 1);
        TakeOver(part, 1, 0, 1, 0);
        TakeOver(part, 0, -1, 2, 3);
        TakeOver(part, 0, 1, 3, 2);
        game.Placed++;
        game.Turn = game.Turn == PlayerNumber.One ? PlayerNumber.Two : PlayerNumber.One;
        if (game.IsOver)
        {
            int one = Count(PlayerNumber.One);
            int two = Count(PlayerNumber.Two);
            game.Winner = one > two ? PlayerNumber.One : two > one ? PlayerNumber.Two : PlayerNumber.None;
            EndGame();
        }
        else if (game.Turn == PlayerNumber.Two)
        {
            FacadeMgr.BoardMessage(Commands.AI行动, this);
        }
        return true;
    }

    /// <summary>
    /// The match's end: a win over the card level adds the level's OnWinAddEvent. Against an
    /// opponent whose cards may be taken (gameData.GetCardCharacterSave), the winner takes one card:
    /// the player picks one of the opponent's cards (PickEnemyCard, Commands.PickCard), the opponent
    /// picks one of the player's equipped cards at random (PickMyCard, Commands.NPCPickCard). Then the
    /// card pick screen opens again (its leave goes back to the board).
    /// </summary>
    private void EndGame()
    {
        var gameData = FacadeMgr.gameData;
        var config = ConfigInfo.GetCardGroupAIConfig(gameData.CardLevel);
        if (game.Winner == PlayerNumber.One && !string.IsNullOrEmpty(config.OnWinAddEvent))
        {
            gameData.AddEvent(config.OnWinAddEvent);
        }
        if (game.Winner == PlayerNumber.None || !gameData.GetCardCharacterSave(gameData.CardLevel))
        {
            OpenPick();
        }
        else if (game.Winner == PlayerNumber.One)
        {
            foreach (var data in enemyCards)
            {
                ShowPickCard<PickEnemyCard>().SetData(data);
            }
        }
        else
        {
            var mine = gameData.EquipedCards.Select(gameData.GetEquip).Where(equip => equip != null).ToList();
            var picks = mine.Select(equip =>
            {
                var item = ShowPickCard<PickMyCard>();
                item.SetData(equip);
                return item;
            }).ToList();
            picks[Utility.RollIndex(0, picks.Count)].SelectThisCard();
        }
    }

    private T ShowPickCard<T>() where T : Component
    {
        var item = ResourceMgr.CreateUIPrefab("CardPickSystem/" + typeof(T).Name, transform).GetComponent<T>();
        pickCards.Add(item.gameObject);
        return item;
    }

    /// <summary>
    /// The player took an opponent's card: it joins the player's cards and leaves the opponent's.
    /// </summary>
    private void OnPickCard(params object[] parms)
    {
        var card = (CardData)parms[0];
        FacadeMgr.gameData.AddEquipByConfig(card.propId);
        FacadeMgr.gameData.RemoveCardSave(FacadeMgr.gameData.CardLevel, card.propId);
        OpenPick();
    }

    /// <summary>
    /// The opponent took one of the player's cards: it leaves the player's cards and joins the opponent's.
    /// </summary>
    private void OnNpcPickCard(params object[] parms)
    {
        var equip = (EquipData)parms[0];
        FacadeMgr.gameData.RemoveEquip(equip.id);
        FacadeMgr.gameData.AddCardSave(FacadeMgr.gameData.CardLevel, equip.propId);
        OpenPick();
    }

    private void OpenPick()
    {
        Utility.ResetCache(pickCards);
        FacadeMgr.uiMgr.OpenUI(SystemType.PickedCardSystem);
    }

    private void Deal(HandView hand, IEnumerable<CardData> cards, PlayerNumber owner)
    {
        hand.cards.Clear();
        foreach (var data in cards)
        {
            var card = new GameObject("Card" + data.propId).AddComponent<CardView>();
            card.transform.SetParent(transform, false);
            card.data = data;
            card.PlayerOwner = owner;
            hand.cards.Add(card);
        }
    }

    private HandView Hand(PlayerNumber owner)
    {
        return owner == PlayerNumber.One ? playerOneView : playerTwoView;
    }

    private void TakeOver(CardBoardPartView part, int rowStep, int columnStep, int side, int opposite)
    {
        int row = part.row + rowStep;
        int column = part.column + columnStep;
        if (row < 0 || column < 0 || row >= areas.Length || column >= areas.Length)
        {
            return;
        }
        var other = areas[row][column].Card;
        if (other != null && other.PlayerOwner != part.Card.PlayerOwner && part.Card.GetValue(side) > other.GetValue(opposite))
        {
            other.PlayerOwner = part.Card.PlayerOwner;
        }
    }

    /// <summary>
    /// The owner's cards on the board and in hand.
    /// </summary>
    private int Count(PlayerNumber owner)
    {
        return areas.Sum(row => row.parts.Count(p => p.Card != null && p.Card.PlayerOwner == owner)) + Hand(owner).cards.Count;
    }
}
