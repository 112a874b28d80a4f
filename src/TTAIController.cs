/*
 * Runs the computer opponent's turn in the card game. When the AI-action message arrives,
 * OnAILogical snapshots the board and both hands from the GameController. It sorts each board cell
 * into empty, player-one or player-two lists, and ranks both hands by each of their four side
 * values. It then enables the behavior tree. When the tree ends, OnAILogicalEnd places
 * currentSelectCard on currentSelectPusView. The static Instance is assigned in Awake, so it
 * points at whichever controller woke last.
 */
using BehaviorDesigner.Runtime;
using PonyTriad.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UniRx;
using UnityEngine.Events;
using UnityEngine.UI;
public class TTAIController : MonoBehaviour
{
    public static TTAIController Instance;
    public GameController gc;
    /// <summary>
    /// Board cells, read as areas[row][column]; refreshed from the GameController at the start of
    /// every AI turn.
    /// </summary>
    public GameController.VerticalListableAreas[] areas;

    /// <summary>
    /// 游戏数据
    /// </summary>
    public PonyTriad.Model.Game gameData;
    /// <summary>
    /// 行为树
    /// </summary>
    public BehaviorTree bt;

    /// <summary>
    /// 可以落子的地点UIView
    /// </summary>
    public List<CardBoardPartView> canPusCardViews;
    /// <summary>
    /// 敌方卡牌状态
    /// </summary>
    public List<CardBoardPartView> currentEnemyBoardState;

    /// <summary>
    /// 己方状态
    /// </summary>
    public List<CardBoardPartView> currentAIBoardSatate;
    /// <summary>
    /// 己方手牌
    /// </summary>
    public List<CardView> aiOnHandCards;
    /// <summary>
    /// 敌方手牌
    /// </summary>
    public List<CardView> enmeyOnHandCards;
    /// <summary>
    /// 当前选择放置的点位
    /// </summary>
    public CardBoardPartView currentSelectPusView;
    /// <summary>
    /// 当前卡牌
    /// </summary>
    public CardView currentSelectCard;
    //***************计算手牌中所有的边相关


    /// <summary>
    /// 上边排序
    /// </summary>
    public List<CardView> Up;
    /// <summary>
    /// 下边排序
    /// </summary>
    public List<CardView> Down;
    /// <summary>
    /// 右边排序
    /// </summary>
    public List<CardView> Right;
    /// <summary>
    /// 左边排序
    /// </summary>
    public List<CardView> Left;

    /// <summary>
    ///玩家 上边排序
    /// </summary>
    public List<CardView> PlayerUp;
    /// <summary>
    /// 玩家 下边排序
    /// </summary>
    public List<CardView> PlayerDown;
    /// <summary>
    /// 玩家右边排序
    /// </summary>
    public List<CardView> PlayerRight;
    /// <summary>
    /// 玩家左边排序
    /// </summary>
    public List<CardView> PlayerLeft;

    /// <summary>
    /// 最大的卡牌
    /// </summary>
    public CardView UpMax;
    /// <summary>
    /// Each *Max field holds the first card of the matching descending list, so the card with the
    /// highest value on that side.
    /// </summary>
    public CardView DownMax;
    public CardView RightMax;
    public CardView LeftMax;
    /// <summary>
    /// 最小的卡牌
    /// </summary>
    public CardView UpMin;
    /// <summary>
    /// Each *Min field holds the last card of the matching descending list, so the card with the
    /// lowest value on that side.
    /// </summary>
    public CardView DownMin;
    public CardView RightMin;
    public CardView LeftMin;


    /// <summary>
    /// 最大的玩家卡牌
    /// </summary>
    public CardView PlayerUpMax;
    public CardView PlayerDownMax;
    public CardView PlayerRightMax;
    public CardView PlayerLeftMax;
    /// <summary>
    /// 最小的卡牌
    /// </summary>
    public CardView PlayerUpMin;
    public CardView PlayerDownMin;
    public CardView PlayerRightMin;
    public CardView PlayerLeftMin;

    /// <summary>
    /// 获取部分
    /// </summary>
    public CardBoardPartView GetArea(int v, int h)
    {
        // Any exception from the lookup, such as a row or column index out of range, is swallowed
        // and returned as null. Callers can probe neighbours of edge cells without bounds checks.
        try
        {
            return areas[v][h];
        }
        catch
        {
            return null;
        }
    }
    void Awake()
    {
        Instance = this;
    }
    private void Start()
    {

        gc = UnityEngine.Object.FindObjectOfType<GameController>();
        // The AI turn is driven entirely by this message; the subscription is removed again in
        // OnDestroy.
        FacadeMgr.AddMessage(Commands.AI行动, this, OnAILogical);
    }


    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.AI行动, this);
    }
    /// <summary>
    /// Rebuilds every per-turn list from scratch, so nothing from the previous turn survives. The
    /// order matters: areas and the hands must be read before CaculationAllCardsState, which reads
    /// both hands, and all of it must happen before the tree starts.
    /// </summary>
    private void OnAILogical(params object[] parms)
    {
        Debug.Log("ON AI TURN0");
        areas = gc.GetAreaList();
        gameData = gc.GetGameData();

        ///手牌控制
        Up = new List<CardView>();
        Down = new List<CardView>();
        Right = new List<CardView>();
        Left = new List<CardView>();

        ///棋盘
        currentEnemyBoardState = new List<CardBoardPartView>();
        currentAIBoardSatate = new List<CardBoardPartView>();
        canPusCardViews = new List<CardBoardPartView>();
        // An empty cell becomes a placement candidate. An occupied cell goes to the enemy list
        // when owned by player one and to the AI list when owned by player two.
        for (int i = 0; i < areas.Length; i++)
        {
            for (int j = 0; j < areas.Length; j++)
            {
                var current = areas[i][j];
                if (current.Card == null)
                {
                    canPusCardViews.Add(current);
                }
                else
                {
                    if (current.Card.PlayerOwner == PlayerNumber.One)
                    {
                        currentEnemyBoardState.Add(current);
                    }
                    else if (current.Card.PlayerOwner == PlayerNumber.Two)
                    {
                        currentAIBoardSatate.Add(current);
                    }
                }
            }
        }
        aiOnHandCards = gc.playerTwoView.GetCardHand();
        enmeyOnHandCards = gc.playerOneView.GetCardHand();
        this.CaculationAllCardsState();
        // Removing before adding keeps exactly one OnAILogicalEnd subscription, however many turns
        // have run.
        bt.OnBehaviorEnd -= OnAILogicalEnd;
        bt.OnBehaviorEnd += OnAILogicalEnd;
        bt.EnableBehavior();

    }
    /// <summary>
    /// This class never assigns currentSelectCard or currentSelectPusView itself, so both must be
    /// set by the time the tree finishes.
    /// </summary>
    void OnAILogicalEnd(Behavior behavior)
    {
        this.currentSelectCard.Pus(this.currentSelectPusView);
    }
    /// <summary>
    /// 计算所有的牌的状态
    /// </summary>
    public void CaculationAllCardsState()
    {
        ///排序所有牌在上下左右分别的数字大小
        Up = Instance.aiOnHandCards.OrderByDescending(X => X.GetValue(0)).ToList();
        Down= Instance.aiOnHandCards.OrderByDescending(X => X.GetValue(1)).ToList();
        Left=Instance.aiOnHandCards.OrderByDescending(X => X.GetValue(2)).ToList();
        Right=Instance.aiOnHandCards.OrderByDescending(X => X.GetValue(3)).ToList();


        PlayerUp = Instance.enmeyOnHandCards.OrderByDescending(X => X.GetValue(0)).ToList();
        PlayerDown = Instance.enmeyOnHandCards.OrderByDescending(X => X.GetValue(1)).ToList();
        PlayerLeft = Instance.enmeyOnHandCards.OrderByDescending(X => X.GetValue(2)).ToList();
        PlayerRight = Instance.enmeyOnHandCards.OrderByDescending(X => X.GetValue(3)).ToList();

        UpMax = Up.First();
        DownMax =  Down.First();
        RightMax =Right.First();
        LeftMax =  Left.First();
        UpMin = Up.Last();
        DownMin = Down.Last();
        RightMin = Right.Last();
        LeftMin = Left.Last();

        PlayerUpMax = PlayerUp.First();
        PlayerDownMax = PlayerDown.First();
        PlayerRightMax = PlayerRight.First();
        PlayerLeftMax = PlayerLeft.First();
        PlayerUpMin = PlayerUp.Last();
        PlayerDownMin = PlayerDown.Last();
        PlayerRightMin = PlayerRight.Last();
        PlayerLeftMin =  PlayerLeft.Last();


    }
}
