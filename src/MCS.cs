/*
 * Runs a card-map board for one depth of a map. On awake it either restores that depth from the
 * save held in FacadeMgr.gameData or generates a new path of cards over a prebuilt grid. The
 * player then steps between path cards by pressing a card, by transport or with the direction
 * keys. The reactive curretPoint is the hub: setting it flips and marks the card, reveals its path
 * neighbours and moves the position marker and the camera, and each move then rewrites the depth
 * save through CreateSave. cardsCache holds the path in config order, so its entry i pairs with
 * depths[depth - 1].infos[i], and GetCurrentEventConfigName relies on that through indexInCaches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;
using System.Reflection;

/// <summary>
/// Board state is kept in public fields so that InGameMgr.Board and card code can read it, and
/// OnAwake registers this board there before any card event runs.
/// </summary>
public class MCS : MUIBase
{
    //存储属性
    public DepthSaveData depthSaveData; //存储对象

    public int width;
    public int height;
    /// <summary>
    /// Number of random-walk steps CreatePath takes after the start card, read from the depth's
    /// nodeNum; the depth's infos list needs at least CreatePoint + 1 entries because step i uses
    /// infos[i + 1].
    /// </summary>
    public int CreatePoint;
    public Transform root;
    /// <summary>
    /// Path cards in creation order; entry i is initialised with depthConfig.infos[i], and its
    /// position is copied into the card's indexInCaches.
    /// </summary>
    public List<MCSCard> cardsCache;
    /// <summary>
    /// Every grid card in child order; saved card numbers are one-based, so a saved number n maps
    /// to allcards[n - 1].
    /// </summary>
    public List<MCSCard> allcards;
    /// <summary>
    /// Cards the player has stood on; the curretPoint subscription adds each card once, and on load
    /// each one reopens its neighbours.
    /// </summary>
    public List<MCSCard> markedCards;
    public Text title;
    public Text currentMapName;
    public int totalDepth;
    public Transform Seeker;
    public Transform CurrentPos;
    public Transform CardCam;
    public MapConfig currentMapConfig;
    VerticalLayoutGroup vlg;
    DepthInfo depthConfig;
    /// <summary>
    /// The CardLogin prompt instance, which CreateLoginButton replaces on each move.
    /// </summary>
    GameObject loginEvent;
    public MCSCard startPoint;

    /// <summary>
    /// Editor menu helper: it names the Grid children 1, 2, 3 and so on in child order, hides them
    /// and rebuilds allcards, and only then lets each card find its neighbours, once the full list
    /// exists.
    /// </summary>
    [ContextMenu("DoGame")]
    private void ChangeName()
    {
        allcards = new List<MCSCard>();
        root = GameObject.Find("Grid").transform;
        int i1 = 1;

        foreach (Transform tf in root)
        {
            tf.name = i1.ToString();
            i1++;
            tf.gameObject.SetActive(false);
            allcards.Add(tf.GetComponent<MCSCard>());
        }
        allcards.ForEach(x => x.GetComponent<MCSCard>().FindNeibourd());
    }


    public override void OnAwake()
    {
        base.OnAwake();
        // Time scale is forced to 1 so that tweens and the WaitForSeconds in CreatePath run at
        // normal speed.
        Time.timeScale = 1;
        FacadeMgr.uiMgr.HideBlack();
        vlg = Utility.FindChild<VerticalLayoutGroup>(transform, "TeamHallow");
        // Registered early because GetCurrentEventConfigName and card code reach the board through
        // InGameMgr.Board.
        InGameMgr.Board = this;

        Seeker = GameObject.Find("Seeker").transform;
        CurrentPos = GameObject.Find("CurrentPos").transform;
        CardCam = GameObject.Find("CardCamera").transform;
        title = Utility.FindChild<Text>(this.transform, "TitleName");
        currentMapName = Utility.FindChild<Text>(this.transform, "CurrentMapName");
        string mapRootName = FacadeMgr.gameData.currentMapRootName.Value;
        currentMapConfig = ConfigInfo.GetMapConfig(mapRootName);
        totalDepth = Utility.CTInt(currentMapConfig.Depth);

        CurrentPos.gameObject.SetActive(false);
        MapSaveData currentMapData = FacadeMgr.gameData.GetMapSave(currentMapConfig.Id);
        // A ReactiveProperty pushes its current value to each new subscriber, so the subscriber
        // below first receives null and returns; it acts only on real cards.
        curretPoint = new ReactiveProperty<MCSCard>(null).AddTo(this);

        curretPoint.Subscribe(x =>
        {
            if (x == null)
            {
                return;
            }
            x.AimIn(null, null);
            x.flip.Value = true;
            x.seeked.Value = true;

            OpenNeibourdCards(x);
            SetCurrentPosView(x);

            MoveCameraToCard(x);
            // Guarded so that a card entered again by a loop or by transport stays in markedCards
            // once, which keeps the saved markedNode list free of duplicates.
            if (!markedCards.Contains(x)) markedCards.Add(x);

        }).AddTo(this);


       
        // Three outcomes follow: no map save (a fresh map at depth 1), a map save with no data for
        // its current depth (generate that depth), or a full depth save (restore it).
        bool needLoadData = currentMapData != null;
        if (currentMapData != null)
        {
            FacadeMgr.gameData.CurrentDepth = currentMapData.currentDepth;
            DepthSaveData depthSaveData = currentMapData.GetDepthInfo(FacadeMgr.gameData.CurrentDepth);

            if (depthSaveData != null)
            {
                this.depthSaveData = depthSaveData;
            }
        }
        else
        {
            FacadeMgr.gameData.CurrentDepth = 1;
        }


        // CurrentDepth is one-based, so depth 1 reads depths[0] and depth 3 reads depths[2].
        depthConfig = currentMapConfig.depths[FacadeMgr.gameData.CurrentDepth - 1];
        currentMapName.text = string.Format(Localization.Get(90537), FacadeMgr.gameData.CurrentDepth);
        title.text = currentMapConfig.ShowName;
        CreatePoint = Utility.CTInt(currentMapConfig.depths[FacadeMgr.gameData.CurrentDepth - 1].nodeNum);

        // Handlers are registered before any path exists; CardBoardInitFinished arrives from the
        // end of CreatePath.
        command.AddMessage(Commands.CardPress, this, OnCardPress);
        command.AddMessage(Commands.OnTransportCardPress, this, OnTransportCardPress);
        command.AddMessage(Commands.CardBoardInitFinished, this, OnCardInitFinished);
        command.AddMessage(Commands.HallowChanged, this, OnHallowChanged);
        // The start card's flip shows its hallow before CardBoardInitFinished, so the map's hallow save must exist now.
        CreateHallowSave();

        if (!needLoadData)
        {
            // The new map save is stored before generation, so the CreateSave run from
            // OnCardInitFinished finds it and updates it instead of building another.
            currentMapData = new MapSaveData();
            currentMapData.MapName = currentMapConfig.Id;
            currentMapData.currentDepth = 1;
            currentMapData.currentNode = 0;
            FacadeMgr.gameData.AddMapSave(currentMapData);
            CreateMapNode();
            StartCoroutine(CreatePath());
        }
        else if (depthSaveData == null)
        {
            CreateMapNode();
            StartCoroutine(CreatePath());
        }
        else
        {
            // Saved card numbers are one-based, so a startPos of 5 selects allcards[4].
            startPoint = allcards[depthSaveData.startPos - 1];

            for (int i = 0; i < depthSaveData.savePath.Count; i++)
            {
                // savePath was written in cardsCache order, so rebuilding in the same order
                // restores the pairing with depthConfig.infos.
                cardsCache.Add(allcards[depthSaveData.savePath[i].index - 1]);
            }

            for (int i = 0; i < cardsCache.Count; i++)
            {
                // Every path card runs Init before any card runs ReLoadData, so the saved state is
                // laid over freshly configured cards.
                cardsCache[i].Init(depthConfig.infos[i]);
            }
            for (int i = 0; i < depthSaveData.savePath.Count; i++)
            {
                cardsCache[i].ReLoadData(depthSaveData.savePath[i]);
            }

            for (int i = 0; i < depthSaveData.markedNode.Count; i++)
            {
                var card = allcards[depthSaveData.markedNode[i] - 1];
                markedCards.Add(card);
                card.gameObject.SetActive(true);
            }
            // Neighbours are opened only after all marked cards are active, so the revealed area
            // matches what the player had seen.
            foreach (var c in markedCards)
            {
                OpenNeibourdCards(c);
            }
            // Setting the current card fires the subscription, which flips the card and moves the
            // marker and the camera to it.
            curretPoint.Value = allcards[depthSaveData.currentStep - 1];

            // indexInCaches is filled here, after curretPoint is set, and must be in place before
            // SetCardGameButtonState below calls GetCurrentEventConfigName.
            for (int indexInCaches = 0; indexInCaches < cardsCache.Count; indexInCaches++)
            {
                cardsCache[indexInCaches].indexInCaches = indexInCaches;
            }
            if (curretPoint != null)
            {
                CreateLoginButton(curretPoint.Value);
                // Resumes a card event left in progress and feeds BattleResult back as the event
                // name; the flag, the state name and the result are reset so the resume runs only
                // once.
                if (FacadeMgr.gameData.isFlipingEventCard)
                {
                    FacadeMgr.gameData.isFlipingEventCard = false;
                    
                    if (!string.IsNullOrEmpty(FacadeMgr.gameData.lastSpecialState))
                    {
                        // A special state runs on the dark event template loaded here, while an
                        // active state first reruns the current card's event to set up the
                        // machine.
                        FacadeMgr.eventMgr.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>(AppConst.darkeventPath, false));
                        FacadeMgr.eventMgr.SetState(FacadeMgr.gameData.lastSpecialState);
                        FacadeMgr.eventMgr.Fsm.Start();
                        FacadeMgr.eventMgr.SendEvent(FacadeMgr.gameData.BattleResult.ToString());
                        FacadeMgr.gameData.lastSpecialState = "";
                        FacadeMgr.gameData.BattleResult = 0;
                    }
                    else if (!string.IsNullOrEmpty(FacadeMgr.gameData.lastActiveState))
                    {
                        curretPoint.Value.cardEvent.DoCardEvent(this, curretPoint.Value);
                        FacadeMgr.eventMgr.SetState(FacadeMgr.gameData.lastActiveState);
                        FacadeMgr.eventMgr.SendEvent(FacadeMgr.gameData.BattleResult.ToString());
                        FacadeMgr.gameData.lastActiveState = "";
                        FacadeMgr.gameData.BattleResult = 0;
                    }
                }
                
            }

            // Each unflipped path card gets a CardShaderBg overlay as a child, the same step that
            // ends CreatePath.
            foreach (var card in cardsCache)
            {
                if (!card.flip.Value)
                {
                    card.shader = ResourceMgr.CreateUIPrefab("MCSSystem/CardShaderBg", card.transform, false);
                }
            }
            RefreshMapNodeEventState();
            SetCardGameButtonState();
        }
        FacadeMgr.uiMgr.OpenUI(SystemType.QuestSystem);
    }

    /// <summary>
    /// Destroys any previous prompt before creating a new one, so one CardLogin exists at a time;
    /// the click listener reads curretPoint when clicked, so it targets the card the player stands
    /// on at that moment.
    /// </summary>
    private void CreateLoginButton(MCSCard card)
    {
        if (loginEvent != null)
        {
            Destroy(loginEvent);
        }
        loginEvent = ResourceMgr.CreateUIPrefab("CardLogin", FacadeMgr.uiMgr.Canvas, false);
        loginEvent.GetComponent<DoCardLogin>().loginBtn.onClick.AddListener(() =>
        {
            this.curretPoint.Value.cardEvent?.DoCardEvent(this, curretPoint.Value);
        });
    }

    /// <summary>
    /// Walks savePath by position and refreshes the cardsCache entry at the same position, so both
    /// lists must share length and order; before the first save it does nothing.
    /// </summary>
    public void RefreshMapNodeEventState()
    {
        if (depthSaveData == null)
        {
            return;
        }

        if (depthSaveData.savePath == null)
        {
            return;
        }
        for (int i = 0; i < depthSaveData.savePath.Count; i++)
        {
            cardsCache[i].RefreshFinishEvent();
        }
    }


    /// <summary>
    /// Works like OnCardPress but without the adjacency check, so the target can be any card passed
    /// in parms[0].
    /// </summary>
    private void OnTransportCardPress(object[] parms)
    {
        MCSCard card = parms[0] as MCSCard;
        if (curretPoint != null)
        {
            CreateLoginButton(curretPoint.Value);
            // A card whose saved seeked flag is false passes its costStima to ChangeStima, runs
            // its event and becomes seeked; with CantDoDark false, a stima of 0 or below the cost
            // also shows a message and sends StimaNoEnough.
            if (!card.saveData.seeked)
            {
                if (!StimaEvent.CantDoDark())
                {
                    if (FacadeMgr.gameData.stima.Value == 0)
                    {
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90540));
                        FacadeMgr.BoardMessage(Commands.StimaNoEnough, this);
                    }
                    else if (FacadeMgr.gameData.stima.Value < card.stimaValue.costStima) //星火不够
                    {
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90541));
                        FacadeMgr.BoardMessage(Commands.StimaNoEnough, this);
                    }
                }
                FacadeMgr.gameData.ChangeStima(card.stimaValue.costStima);

                card.cardEvent.DoCardEvent(this, card);
                card.seeked.Value = true;
            }

            if (FacadeMgr.gameData.isFlipingEventCard)
            {
                FacadeMgr.gameData.isFlipingEventCard = false;
                card?.cardEvent?.DoCardEvent(this, card);
            }
            // The old current card is aimed out before curretPoint changes, because the
            // subscription aims in the new one.
            curretPoint.Value.AimOut(null, null);
        }
        curretPoint.Value = card;
        // Each move is saved at once, and then the login button is restyled for the event of the
        // new card.
        CreateSave();
        SetCardGameButtonState();
    }

    private void OnHallowChanged(object[] parms)
    {
        foreach (var mCSCard in cardsCache)
        {
            mCSCard.ShowHallowView();
        }
    }

    /// <summary>
    /// Runs when the generated path is ready: it saves the new depth, makes sure the hallow save
    /// exists and then lets other plugins start.
    /// </summary>
    private void OnCardInitFinished(object[] parms)
    {
        CreateSave();
        CreateHallowSave();

        FacadeMgr.BoardMessage(Commands.ACtiveMCSOtherPlugins, this);
    }

    private void CreateHallowSave()
    {
        FacadeMgr.gameData.TryCreateNewMapHallowSave();
    }

    /// <summary>
    /// Rebuilds the depth save from scratch out of live state, so curretPoint.Value and startPoint
    /// must be set. Each path card's flags are read from allcards[index - 1], which is the same
    /// card as long as the indices follow the grid's one-based naming.
    /// </summary>
    public void CreateSave()
    {
        depthSaveData = new DepthSaveData();
        depthSaveData.MapName = FacadeMgr.gameData.currentMapRootName.Value;
        depthSaveData.currentdepth = FacadeMgr.gameData.CurrentDepth;
        depthSaveData.savePath = new List<NodeSaveData>();
        depthSaveData.currentStep = curretPoint.Value.index;
        depthSaveData.startPos = startPoint.index;
        depthSaveData.markedNode = new List<int>();
        foreach (var nodeCard in markedCards)
        {
            depthSaveData.markedNode.Add(nodeCard.index);
        }

        cardsCache.ForEach(pNode =>
        {
            NodeSaveData nodeSaveData = new NodeSaveData();
            var realNode = allcards[pNode.index - 1];
            nodeSaveData.flipd = realNode.flip.Value;
            nodeSaveData.seeked = realNode.seeked.Value;
            nodeSaveData.index = pNode.index;
            nodeSaveData.eventId = realNode.saveData.eventId;
            nodeSaveData.costStima = realNode.stimaValue.costStima;
            depthSaveData.savePath.Add(nodeSaveData);
        });

        // A missing map save is recreated at depth 1, node 0; an existing one takes the current
        // depth and the current card number as its currentNode.
        MapSaveData currentMapSave = FacadeMgr.gameData.GetMapSave(currentMapConfig.Id);
        if (currentMapSave == null)
        {
            currentMapSave = new MapSaveData();
            currentMapSave.MapName = currentMapConfig.Id;
            currentMapSave.currentDepth = 1;
            currentMapSave.currentNode = 0;
        }
        else
        {
            currentMapSave.MapName = currentMapConfig.Id;
            currentMapSave.currentDepth = FacadeMgr.gameData.CurrentDepth;
            currentMapSave.currentNode = depthSaveData.currentStep;
        }
        currentMapSave.AddDepthInfo(depthSaveData);

        FacadeMgr.gameData.AddMapSave(currentMapSave);
    }


    public void HideLogin()
    {
        loginEvent.SetActive(false);
    }

    public void ShowLogin()
    {
        loginEvent.SetActive(true);
    }

    /// <summary>
    /// Rejects the press before any stima or save work when the pressed card's neighbour list does
    /// not contain the current card; such a press only logs a message.
    /// </summary>
    private void OnCardPress(object[] parms)
    {
        MCSCard card = parms[0] as MCSCard;
        if (!card.neibourdCards.Contains(curretPoint.Value))
        {
            Debug.Log(Localization.Get(90538));
            return;
        }

        if (curretPoint.Value == card)
        {
            Debug.Log(Localization.Get(90539));
            return;
        }
        if (curretPoint != null)
        {
            CreateLoginButton(curretPoint.Value);
            if (!card.saveData.seeked)
            {
                if (!StimaEvent.CantDoDark())
                {
                    if (FacadeMgr.gameData.stima.Value == 0)
                    {
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90540));
                        FacadeMgr.BoardMessage(Commands.StimaNoEnough, this);
                    }
                    else if (FacadeMgr.gameData.stima.Value < card.stimaValue.costStima)
                    {
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90541));
                        FacadeMgr.BoardMessage(Commands.StimaNoEnough, this);
                    }
                }
                FacadeMgr.gameData.ChangeStima(card.stimaValue.costStima);
                card.cardEvent.DoCardEvent(this, card);
                card.seeked.Value = true;
            }
            if (FacadeMgr.gameData.isFlipingEventCard)
            {
                FacadeMgr.gameData.isFlipingEventCard = false;
                card?.cardEvent?.DoCardEvent(this, card);
            }
            curretPoint.Value.AimOut(null, null);
        }
        curretPoint.Value = card;
        CreateSave();
        SetCardGameButtonState();
    }

    /// <summary>
    /// Takes the CardName of the current card's event config and passes it to the login prompt; if
    /// the prompt does not exist yet, this step is skipped.
    /// </summary>
    private void SetCardGameButtonState()
    {
        string bgName = "";

        EventConfig mapConfig = GetCurrentEventConfig();
        bgName = mapConfig.CardName;

        if (loginEvent!=null)
        {
            loginEvent.GetComponent<DoCardLogin>().SetCardBtnState(bgName);
        }
    }
    
    /// <summary>
    /// 获取当前文件对应的特殊时间文件编号
    /// </summary>
    /// <returns></returns>
    public string GetCurrentEventConfigName()
    {
        // Reads the config again by the board's map name, then picks depths[CurrentDepth -
        // 1].infos[indexInCaches]; at depth 2 on the fourth path card that is depths[1].infos[3].
        MapConfig currentMapConfig = ConfigInfo.GetMapConfig(InGameMgr.Board.currentMapConfig.MapName);
        var currentDepth = FacadeMgr.gameData.CurrentDepth - 1;
        var curInd = InGameMgr.Board.curretPoint.Value.indexInCaches;

        Debug.Log($"当前层级{currentDepth}当前节点{curInd}");

        List<GameEvent> gameEvents = currentMapConfig.depths[currentDepth].infos[curInd].events;
        GameEvent gameEvent = null;
        // Only the first event's sepcaleventId is used; a null or empty event list yields an empty
        // string.
        if (gameEvents == null)
        {
            gameEvent = null;
        }
        else if (gameEvents.Count == 0)
        {
            gameEvent = null;
        }
        else
        {
            gameEvent = gameEvents.First();
        }
        if (gameEvent == null)
        {
            return "";
        }
        else
        {
            return gameEvent.sepcaleventId;
        }
    }

    /// <summary>
    /// Looks up the event config by the id that GetCurrentEventConfigName returns, so it depends on
    /// indexInCaches being set.
    /// </summary>
    public EventConfig GetCurrentEventConfig()
    {
        var gg = EventConfig.GetEvent(GetCurrentEventConfigName());
        return gg;
    }
    /// <summary>
    /// Position of the current card in the path, searched from the end; it is -1 if the card is not
    /// on the path.
    /// </summary>
    public int GetCurrentPointIndex()
    {
        return cardsCache.LastIndexOf(curretPoint.Value);
    }

    public ReactiveProperty<MCSCard> curretPoint;

    [ContextMenu("DoRandom")]
    void CreateMapNode()
    {
        // Random depths start at a rolled grid position. Fixed depths use infos[0].realIndex
        // directly as the allcards position, without the minus one used for saved numbers.
        if (depthConfig.createType == DepthCreateType.random)
        {
            int centerIndex = Utility.RollIndex(1, allcards.Count);
            allcards[centerIndex].gameObject.SetActive(true);
            startPoint = allcards[centerIndex];
        }
        else
        {
            int index = depthConfig.infos[0].realIndex;
            allcards[index].gameObject.SetActive(true);
            startPoint = allcards[index];
        }
    }


    void Update()
    {
        // E presses the login button only when no UI is stacked and the content event panel is
        // missing or hidden.
        if (loginEvent != null)
        {
            if (InputManager.GetKeyDown(KeyCode.E))
            {
                MCS ss = FindObjectOfType<MCS>();

                ContentEventPanel contentEventPanel = FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent);
                if (contentEventPanel == null)
                {
                    if (FacadeMgr.uiMgr.GetStackCount() == 0)
                    {
                        loginEvent.GetComponent<DoCardLogin>().loginBtn?.onClick.Invoke();
                    }

                }
                else
                {
                    if (FacadeMgr.uiMgr.GetStackCount() == 0 && !contentEventPanel.gameObject.activeSelf)
                    {
                        loginEvent.GetComponent<DoCardLogin>().loginBtn?.onClick.Invoke();
                    }
                }
            }
        }

        // Direction buttons map to neighbour slots: Up is 0, Right is 1, Down is 2 and Left is 3.
        if (InputManager.GetButtonDown("Up") && curretPoint != null)
            {
                MoveToTargeCard(0);
            }


        if (InputManager.GetButtonDown("Down") && curretPoint != null)
            {
                MoveToTargeCard(2);
            }


        if (InputManager.GetButtonDown("Left") && curretPoint != null)
            {
                MoveToTargeCard(3);
            }


        if (InputManager.GetButtonDown("Right") && curretPoint != null)
            {
                MoveToTargeCard(1);
            }


        // GM-only shortcut: J closes the content event panel.
        if (MonoSingleton<FacadeMgr>.Instance.GM)
        {
            if (InputManager.GetKeyDown(KeyCode.J))
            {
                FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent).Close();
            }

        }
    }

    /// <summary>
    /// Turns a direction into a CardPress for that neighbour once these checks pass: the slot
    /// exists, the neighbour is on the path, no content panel or other top UI is open, and the card
    /// is visible unless testMap is on.
    /// </summary>
    void MoveToTargeCard(int dir)
    {
        if (curretPoint.Value.neibourdCards == null)
        {
            return;
        }

        if (curretPoint.Value.neibourdCards.Length <= dir)
        {
            return;
        }
        var card = curretPoint.Value.neibourdCards[dir];

        if (!cardsCache.Contains(card))
        {
            return;
        }


        var contentPanel = FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent);
        if (contentPanel != null && contentPanel.gameObject.activeSelf)
        {
            return;
        }

        if (FindTopUIActive())
        {
            return;
        }
        if (!MonoSingleton<FacadeMgr>.Instance.testMap)
        {
            if (!card.gameObject.activeSelf)
            {
                return;
            }
        }

        FacadeMgr.BoardMessage(Commands.CardPress, this, card);
    }



    /// <summary>
    /// Counts the MUIBase children of the canvas that sit after this panel's sibling index,
    /// skipping awards, quests, rune tips and inactive panels; at sibling index 2 among 5 children,
    /// indices 3 and 4 are checked.
    /// </summary>
    bool FindTopUIActive()
    {
        int topUiCount = 0;
        Transform parent = this.transform;
        int selfIndex = parent.GetSiblingIndex();
        int startChildIndex = selfIndex + 1;
        Transform canvas = FacadeMgr.uiMgr.Canvas.transform;
        int endIndex = canvas.childCount;
        for (int index = startChildIndex; index < endIndex; index++)
        {
            MUIBase uiBase = canvas.GetChild(index).GetComponent<MUIBase>();
            if (uiBase != null)
            {
                if (uiBase.UiName == SystemType.AwardsSystem ||
                    uiBase.UiName == SystemType.QuestSystem ||
                    uiBase.UiName == SystemType.RuneTips ||
                    !uiBase.gameObject.activeSelf)
                {
                    continue;
                }
                else
                {
                    topUiCount++;
                }
            }
        }
        return topUiCount > 0;
    }
    void MoveCameraToCard(MCSCard card)
    {
        // Tweens the camera over one second to a point 300 units toward negative z and 20 units up
        // from the card, so a card at (10, 5, 0) gives (10, 25, -300).
        CardCam.DOMove(card.transform.position + -Vector3.forward * 300f + Vector3.up * 20, 1);
    }

    /// <summary>
    /// Builds the path one card per frame, then sets the start card as current, runs the factory,
    /// waits one second and announces CardBoardInitFinished; indexInCaches is assigned last.
    /// </summary>
    IEnumerator CreatePath()
    {
        Seeker.gameObject.SetActive(true);
        cardsCache = new List<MCSCard>();
        markedCards = new List<MCSCard>();
        cardsCache.Add(startPoint);
        markedCards.Add(startPoint);
        MCSCard walkNode = startPoint;
        if (depthConfig.createType == DepthCreateType.random)
        {
            // Random walk: from walkNode, directions are tried in random order without repeats. A
            // missing neighbour, or one already on the path, is rejected, and when all four
            // directions fail the walk jumps to a random path card with a fresh set of directions.
            for (int i = 0; i < CreatePoint; i++)
            {
                List<int> DirList = new List<int>() { 0, 1, 2, 3 };
                MCSCard NextNode = walkNode;
                do
                {
                    if (DirList.Count == 0)
                    {
                        walkNode = cardsCache[Utility.RollIndex(0, cardsCache.Count)];
                        DirList = new List<int>() { 0, 1, 2, 3 };
                    }
                    int dir = DirList[Utility.RollIndex(0, DirList.Count)]; //得到随机方向
                    DirList.Remove(dir);
                    NextNode = walkNode.neibourdCards[dir];
                    if (NextNode == null)
                    {
                        Debug.Log(Localization.Get(90542) + dir.ToString());
                        
                    }
                    else if (cardsCache.Contains(NextNode))
                    {
                        Debug.Log(Localization.Get(90543) + NextNode.index);
                    }

                    if (NextNode != null)
                    {
                        // The Seeker only shows which candidate is being tried.
                        Seeker.transform.position = NextNode.transform.position;
                    }
                } while (NextNode == null || cardsCache.Contains(NextNode));


                yield return new WaitForEndOfFrame();
                // Step i takes infos[i + 1] because infos[0] belongs to the start card, which is
                // initialised after the loop.
                NextNode.Init(depthConfig.infos[i + 1]);
                cardsCache.Add(NextNode);
                walkNode = NextNode;
            }
        }
        else
        {
            // Fixed layout: each info after the first names its card by realIndex.
            for (int i = 1; i < depthConfig.infos.Count; i++)
            {
                yield return new WaitForEndOfFrame();

                MCSCard aa = allcards[depthConfig.infos[i].realIndex];
                aa.Init(depthConfig.infos[i]);
                cardsCache.Add(aa);
            }
        }

        startPoint.Init(depthConfig.infos[0]);

        // Set after every path card is initialised, so the OpenNeibourdCards call in the
        // subscription can read their nodeInfo.
        curretPoint.Value = startPoint;

        //生成 奖励和成就
        MCSAlgrithms.MapAchievement(this);

        Seeker.gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);

        foreach (var card in cardsCache)
        {
            if (!card.flip.Value)
            {
                card.shader = ResourceMgr.CreateUIPrefab("MCSSystem/CardShaderBg", card.transform, false);
            }
        }

        FacadeMgr.messageMgr.BoradCastMessage(Commands.CardBoardInitFinished, this);

        for (int indexInCaches = 0; indexInCaches < cardsCache.Count; indexInCaches++)
        {
            cardsCache[indexInCaches].indexInCaches = indexInCaches;
        }

    }

    /// <summary>
    /// Runs the neighbour reveal again for each visited card, so a neighbour whose show condition
    /// now passes becomes visible.
    /// </summary>
    public void RefreshCurrentNeibourdCards()
    {
        if (markedCards != null)
        {
            for (int i = 0; i < markedCards.Count; i++)
            {
                OpenNeibourdCards(markedCards[i]);
            }
        }
    }

    /// <summary>
    /// Only path cards are revealed, and only when their showLuaCondition passes; neighbour slots
    /// that are off the path fail the cardsCache check and stay as they are.
    /// </summary>
    public void OpenNeibourdCards(MCSCard card)
    {
        card.neibourdCards.ToList().ForEach(v =>
        {
            if (cardsCache.Contains(v))
            {
                if (ConditionMgr.CheckCondition(v.nodeInfo.showLuaCondition))
                {
                    v.gameObject.SetActive(true);
                }
            }
        });
    }

    void SetCurrentPosView(MCSCard card)
    {
        CurrentPos.gameObject.SetActive(true);
        CurrentPos.transform.DOMove(card.transform.position, 0.5f);
    }

    /// <summary>
    /// True when every path card is seeked; an empty path also gives true.
    /// </summary>
    public bool AllCardSeeked()
    {
        for (int i = 0; i < cardsCache.Count; i++)
        {
            if (!cardsCache[i].seeked.Value)
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>
/// Thin entry point that hands the board to MCSMapCardFactory once the path exists.
/// </summary>
public class MCSAlgrithms
{
    public static void MapAchievement(MCS board)
    {
        MCSMapCardFactory.MapFactory(board);
    }
}
