/*
 * Runs a board of face-down event cards. Each MCSCard holds reactive flip and seeked flags, and
 * their subscriptions animate the card, write its NodeSaveData and show or hide its core picture
 * and markers. MCSMapBase fills the cards' events from the current map's depth configuration when
 * it is constructed: either fixed per node, or drawn by weight and from a shared event group.
 * Clicking a card only broadcasts a board message; CardPointEvent runs a card's event by loading
 * an FSM template into the event manager and recording a finish entry. The rest are map-screen
 * pieces: a label that types out messages, the map camera system, and PlayMaker state actions that
 * confirm a map, start or continue a game and forward commands.
 */
using UniRx;
using DG.Tweening;

public class MCSCard : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    /// <summary>
    /// Neighbour slots filled by FindNeibourd in the order up, right, down, left. A slot stays null
    /// at a board edge.
    /// </summary>
    public MCSCard[] neibourdCards = new MCSCard[4];

    private UnityEngine.UI.Image img;

    /// <summary>
    /// 1-based board position, parsed from the GameObject name by FindNeibourd. CardPointEvent
    /// subtracts one to get the node index stored in finish records.
    /// </summary>
    public int index;

    /// <summary>
    /// Key into the board's card cache. It is used as the node number in the hallow lookup and is
    /// stored as the current card index by AimIn.
    /// </summary>
    public int indexInCaches;

    public UniRx.ReactiveProperty<bool> flip;

    public UniRx.ReactiveProperty<bool> seeked;

    public MCSCardCore core;

    /// <summary>
    /// Save record for this card. The flip and seek handlers write into it, and ReLoadData replaces
    /// the whole instance.
    /// </summary>
    public NodeSaveData saveData;

    /// <summary>
    /// Overlay that is destroyed once the card has turned face-up.
    /// </summary>
    public UnityEngine.GameObject shader;

    public CardEventBase cardEvent;

    public GameEvent gameEvent;

    /// <summary>
    /// Stamina display. It is set to the event's cost when cards are filled and drops to 0 once the
    /// card is seeked.
    /// </summary>
    public StimaValue stimaValue;

    private bool isInit;

    public NodeInfo nodeInfo;

    public EventConfig eventConfig;

    /// <summary>
    /// Marker shown while the card is unseeked. Init creates it if it isn't assigned.
    /// </summary>
    public UnityEngine.GameObject noSeek;

    private UnityEngine.GameObject hallowView;

    /// <summary>
    /// Scale saved on pointer enter and restored on pointer exit.
    /// </summary>
    private UnityEngine.Vector3 origalScaler;

    /// <summary>
    /// Sets the card up once: the isInit guard makes later calls return early, so a nodeInfo passed
    /// on a second call is ignored. The NoSeek marker is created before that guard, so a repeated
    /// call still ensures it exists. UniRx emits a ReactiveProperty's current value on subscribe,
    /// so the seeked handler runs once with false and shows NoSeek unless the node's show condition
    /// fails.
    /// </summary>
    public void Init(NodeInfo nodeInfo)
    {
        if (noSeek == null)
        {
            noSeek = ResourceMgr.CreateUIPrefab("NoSeek", base.transform, false);
        }
        if (isInit)
        {
            return;
        }
        this.nodeInfo = nodeInfo;
        isInit = true;
        if (stimaValue == null)
        {
            stimaValue = ResourceMgr.CreateUIPrefab("CardGame/StimaValue", base.transform, false).GetComponentInChildren<StimaValue>();
        }
        saveData = new NodeSaveData();
        img = GetComponent<UnityEngine.UI.Image>();
        flip = new UniRx.ReactiveProperty<bool>(false).AddTo(this);
        seeked = new UniRx.ReactiveProperty<bool>(false).AddTo(this);
        cardEvent = CardEventMgr.CreateCardEvent();
        core = ResourceMgr.CreateObj("Prefabs/CardCore", base.transform).GetComponent<MCSCardCore>();
        core.HideCore();
        // Whether or not the node's show condition passes, only a change to true does anything: it
        // rotates the card face-up and records flipd. A change back to false neither rotates the
        // card nor clears the saved flag.
        flip.Subscribe(delegate (bool flag)
        {
            if (this.nodeInfo != null && !string.IsNullOrEmpty(this.nodeInfo.showLuaCondition) && !ConditionMgr.CheckCondition(this.nodeInfo.showLuaCondition))
            {
                if (flag)
                {
                    StartRotation();
                    saveData.flipd = flag;
                }
            }
            else if (flag)
            {
                StartRotation();
                saveData.flipd = flag;
            }
        }).AddTo(this);
        // If the node's show condition fails, only a change to true acts, and that includes hiding
        // NoSeek. Otherwise NoSeek shows exactly when the flag is false. Becoming seeked punches
        // the scale, records seeked and drops the shown stamina to 0.
        seeked.Subscribe(delegate (bool flag)
        {
            if (this.nodeInfo != null && !string.IsNullOrEmpty(this.nodeInfo.showLuaCondition) && !ConditionMgr.CheckCondition(this.nodeInfo.showLuaCondition))
            {
                if (flag)
                {
                    CreateShake();
                    saveData.seeked = true;
                    stimaValue.SetValue(0);
                    noSeek.SetActive(!flag);
                }
            }
            else
            {
                if (flag)
                {
                    CreateShake();
                    saveData.seeked = true;
                    stimaValue.SetValue(0);
                }
                noSeek.SetActive(!flag);
            }
        }).AddTo(this);
        // Keeps the stamina display drawn above the core prefab, which was added after it.
        stimaValue.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Shows a hallow icon on a face-up card when the current map's hallow saves hold an entry for
    /// this card's cache index at the current depth. The view is created on first need and then
    /// reused. An entry with an empty hallowId hides it. Face-down cards, and cards with no entry,
    /// are left unchanged.
    /// </summary>
    public void ShowHallowView()
    {
        if (flip == null || !flip.Value)
        {
            return;
        }
        System.Collections.Generic.Dictionary<HallowDepthNodeInfo, HallowDepthConfig> saves = FacadeMgr.gameData.hallowMapSaves[FacadeMgr.gameData.currentMapRootName.Value].saves;
        HallowDepthNodeInfo key = new HallowDepthNodeInfo();
        key.node = indexInCaches;
        key.depth = FacadeMgr.gameData.CurrentDepth;
        if (saves.ContainsKey(key))
        {
            if (hallowView == null)
            {
                hallowView = ResourceMgr.CreateUIPrefab("HallowSystem/HallowView", base.transform, false);
            }
            string hallowId = saves[key].hallowId;
            if (string.IsNullOrEmpty(hallowId))
            {
                hallowView.SetActive(false);
                return;
            }
            hallowView.SetActive(true);
            HallowConfig config = HallowConfig.GetConfig(hallowId);
            hallowView.GetComponent<UnityEngine.UI.Image>().sprite = ResourceMgr.LoadSprite(config.IconPath);
        }
    }

    /// <summary>
    /// UniRx's ReactiveProperty does not notify when it is set to the value it already holds, so
    /// calling this on a face-up card does not rotate it again.
    /// </summary>
    [UnityEngine.ContextMenu("Fliping")]
    public void TryFlip()
    {
        flip.Value = true;
    }

    public void CloseBagUI()
    {
        FacadeMgr.uiMgr.CloseUI(SystemType.BagInteratorSystem, this);
    }

    /// <summary>
    /// Plays an effect on this card for 4 seconds. After 2 seconds it flips each existing neighbour
    /// for free: the neighbour's cost and shown value become 0, it turns face-up, gets an impact
    /// effect, and the board opens its own neighbours. The loop acts only when this card's index is
    /// nonzero.
    /// </summary>
    [UnityEngine.ContextMenu("TryFlipNebour")]
    public void TryFlipNebour()
    {
        UnityEngine.Object.Destroy(ResourceMgr.CreateEffect(MessageEnum.辉光卷轴.ToString(), transform, false), 4f);
        Utility.Instance.WaitForSecond(2f, delegate
        {
            for (int i = 0; i < neibourdCards.Length; i++)
            {
                MCSCard mCSCard = neibourdCards[i];
                // The bool cast uses Unity's object test, so a destroyed neighbour is skipped just
                // like an empty slot.
                if ((bool)mCSCard && mCSCard.flip != null && index != 0)
                {
                    mCSCard.stimaValue.costStima = 0;
                    mCSCard.stimaValue.SetValue(0);
                    mCSCard.flip.Value = true;
                    UnityEngine.Object.Destroy(ResourceMgr.CreateEffect("Impact01", mCSCard.transform.position), 2f);
                    InGameMgr.Board.OpenNeibourdCards(mCSCard);
                }
            }
        });
    }

    /// <summary>
    /// Takes the config for saveData.eventId and passes it on for the picture and name without a
    /// null check.
    /// </summary>
    public void ReLoadCoreImg()
    {
        EventConfig evenConfig = EventConfig.GetEvent(saveData.eventId);
        core.ShowCoreImg(evenConfig);
        core.ShowText(evenConfig.ShowCardName);
    }

    /// <summary>
    /// Restores a card in an order that matters. flip and seeked are set after the stamina value,
    /// so a seeked card's handler overwrites the restored cost with 0, and a face-up card starts
    /// its rotation. RefreshFinishEvent runs last and may replace eventConfig and saveData.eventId
    /// with the node's current run event.
    /// </summary>
    public void ReLoadData(NodeSaveData data)
    {
        saveData = data;
        stimaValue.SetValue(saveData.costStima);
        flip.Value = data.flipd;
        seeked.Value = data.seeked;
        ReLoadCoreImg();
        if (flip.Value)
        {
            core.ShowCore();
        }
        eventConfig = EventConfig.GetEvent(data.eventId);
        // Group events whose id is still empty take the saved id, so they carry the same event the
        // card was saved with.
        foreach (GameEvent groupEvent in nodeInfo.events)
        {
            if (groupEvent.UseGroupEvent && string.IsNullOrEmpty(groupEvent.sepcaleventId))
            {
                groupEvent.sepcaleventId = data.eventId;
            }
        }
        RefreshFinishEvent();
    }

    /// <summary>
    /// Reads the card's 1-based position from its name and treats allcards slot p - 1 as position
    /// p. For width 4, height 3 and position 6: up is 2 (slot 1), right is 7 (slot 6), down is 10
    /// (slot 9) and left is 5 (slot 4). Position 4 has no up (top row 1..4) and no right (4 % 4 ==
    /// 0). Position 9 has no down (bottom row 9..12) and no left (9 % 4 == 1). A name that isn't an
    /// integer makes Convert.ToInt32 throw.
    /// </summary>
    [UnityEngine.ContextMenu("Find")]
    public void FindNeibourd()
    {
        int width = InGameMgr.Board.width;
        int height = InGameMgr.Board.height;
        index = System.Convert.ToInt32(base.gameObject.name);
        neibourdCards[0] = ((index >= 1 && index <= width) ? null : InGameMgr.Board.allcards[index - width - 1]);
        neibourdCards[1] = ((index % width == 0) ? null : InGameMgr.Board.allcards[index]);
        neibourdCards[2] = ((index >= width * (height - 1) + 1 && index <= width * height) ? null : InGameMgr.Board.allcards[index + width - 1]);
        neibourdCards[3] = ((index % width == 1) ? null : InGameMgr.Board.allcards[index - 2]);
    }

    /// <summary>
    /// Turns the card edge-on over 0.5 s, then swaps to the front sprite and destroys the overlay
    /// while the card is invisible, and turns back over another 0.5 s. The hallow icon and event
    /// refresh start when the second half begins, not when it ends.
    /// </summary>
    public void StartRotation()
    {
        base.transform.DOLocalRotate(UnityEngine.Vector3.up * 90f, 0.5f).OnComplete(delegate
        {
            img.sprite = ResourceMgr.Load<UnityEngine.Sprite>("Sprites/CardForntBgx", false);
            if (shader != null)
            {
                UnityEngine.Object.Destroy(shader);
            }
            base.transform.DOLocalRotate(UnityEngine.Vector3.zero, 0.5f);
            ShowHallowView();
            RefreshFinishEvent();
        });
    }

    /// <summary>
    /// DOPunchScale shakes around the current scale for 1 s and returns to that scale at the end.
    /// </summary>
    public void CreateShake()
    {
        base.transform.DOPunchScale(UnityEngine.Vector3.one * 1.2f, 1f);
    }

    /// <summary>
    /// Forwards the click as a CardPress board message, with this card as both sender and argument.
    /// No card state changes here.
    /// </summary>
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.CardPress, this, this);
    }

    /// <summary>
    /// Focuses the card. It records the cache index as the current card and runs preback at once.
    /// It plays one of four stone sounds: the int overload of Random.Range excludes 5, so the
    /// suffix is 1 to 4. It scales to 1.2 over 0.5 s and calls callback when that ends. The info
    /// messages below go out before the tween finishes.
    /// </summary>
    public void AimIn(System.Action preback = null, System.Action callback = null)
    {
        FacadeMgr.gameData.currentCardIndex = indexInCaches;
        if (preback != null)
        {
            preback();
        }
        SoundManager.Create2DAudio("Audios/Cards/Stone Move 5_" + UnityEngine.Random.Range(1, 5));
        base.transform.DOScale(1.2f, 0.5f).OnComplete(delegate
        {
            if (callback != null)
            {
                callback();
            }
        });
        // Sent even when eventConfig is null. A config with an empty CardName returns next and so
        // also skips the fish message; a null config skips only the play-card check.
        FacadeMgr.BoardMessage(Commands.CardEventInfoShow, this, eventConfig, nodeInfo.onlyMonsterGroup);
        if (eventConfig != null)
        {
            if (string.IsNullOrEmpty(eventConfig.CardName))
            {
                return;
            }
            // The play-card info appears only when the game data holds a character save under this
            // card name.
            bool cardCharacterSave = FacadeMgr.gameData.GetCardCharacterSave(eventConfig.CardName);
            if (cardCharacterSave)
            {
                FacadeMgr.BoardMessage(Commands.CardEventInfoShowPlayCard, this, eventConfig);
            }
        }
        if (!string.IsNullOrEmpty(nodeInfo.onlyShowFish))
        {
            FacadeMgr.BoardMessage(Commands.CardEventInfoShowFished, this, eventConfig, nodeInfo.onlyShowFish);
        }
    }

    /// <summary>
    /// Undoes AimIn's focus: runs preback at once, logs the cache index, and scales back to 1 over
    /// 0.5 s before calling callback. currentCardIndex is left as it was.
    /// </summary>
    public void AimOut(System.Action preback = null, System.Action callback = null)
    {
        if (preback != null)
        {
            preback();
        }
        UnityEngine.Debug.Log(Localization.Get(90471) + indexInCaches);
        base.transform.DOScale(1f, 0.5f).OnComplete(delegate
        {
            UnityEngine.Debug.Log(callback);
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// If an AimIn or AimOut scale tween is still running, it keeps writing the scale and overrides
    /// this 1.1 hover size. The saved value is whatever scale the tween had reached.
    /// </summary>
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        origalScaler = base.transform.localScale;
        base.transform.localScale = UnityEngine.Vector3.one * 1.1f;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.transform.localScale = origalScaler;
    }

    /// <summary>
    /// Syncs the card with the node's current run event. That event's id sets both eventConfig and
    /// saveData.eventId, and the core is reloaded and is shown only on a face-up card. With no
    /// current event the core is hidden, and eventConfig and saveData.eventId keep their old
    /// values.
    /// </summary>
    public void RefreshFinishEvent()
    {
        gameEvent = nodeInfo.GetCurrentRunEvent();
        if (gameEvent != null)
        {
            eventConfig = EventConfig.GetEvent(gameEvent.sepcaleventId);
            saveData.eventId = gameEvent.sepcaleventId;
            ReLoadCoreImg();
            if (flip.Value)
            {
                core.ShowCore();
            }
        }
        else
        {
            core.HideCore();
        }
    }
}
/// <summary>
/// Face picture and name label of a card. MCSCard creates it hidden and shows it once the card is
/// face-up and has an event.
/// </summary>
public class MCSCardCore : UnityEngine.MonoBehaviour
{
    public UnityEngine.UI.Image core;

    public UnityEngine.UI.Text text;

    /// <summary>
    /// If loading or assigning the sprite fails, the event's CardName is logged and the exception
    /// is rethrown, so callers such as ReLoadCoreImg still see it.
    /// </summary>
    public void ShowCoreImg(EventConfig eventConfig)
    {
        try
        {
            UnityEngine.Sprite sprite = ResourceMgr.Load<UnityEngine.Sprite>(eventConfig.CardSpritePath, false);
            core.sprite = sprite;
        }
        catch (System.Exception)
        {
            UnityEngine.Debug.LogError(eventConfig.CardName);
            throw;
        }
    }

    /// <summary>
    /// Null and empty both clear the label.
    /// </summary>
    public void ShowText(string c)
    {
        if (string.IsNullOrEmpty(c))
        {
            text.text = "";
            return;
        }
        text.text = c;
    }

    public void HideCore()
    {
        base.gameObject.SetActive(false);
    }

    public void ShowCore()
    {
        base.gameObject.SetActive(true);
    }
}
public abstract class CardEventBase
{
    public EventConfig myEvent;

    public abstract void DoCardEvent(MCS mcs, MCSCard card);

    /// <summary>
    /// Starts the event FSM from the dark-event template at the start state instead of the card's
    /// own template, then refreshes the core picture from the card's eventConfig. No finish entry
    /// is recorded here.
    /// </summary>
    public void DoDark(MCSCard card)
    {
        string path = AppConst.darkeventPath;
        FacadeMgr.eventMgr.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>(path, false));
        FacadeMgr.eventMgr.Fsm.Start();
        FacadeMgr.eventMgr.SetState(MessageEnum.开始.ToString());
        EventConfig eventConfig = card.eventConfig;
        card.core?.ShowCoreImg(eventConfig);
    }
}
public class CardPointEvent : CardEventBase
{
    /// <summary>
    /// Runs the card's event at most once per map, depth, node and event. A null eventConfig, or an
    /// event already recorded as finished, shows the same pop message and stops. Otherwise it
    /// stores the card's save data and config as current, starts the FSM from the chosen template,
    /// records the finish entry, and asks the board to refresh node states.
    /// </summary>
    public override void DoCardEvent(MCS mcs, MCSCard card)
    {
        MapConfig mapConfig = ConfigInfo.GetMapConfig(mcs.currentMapConfig.MapName);
        MapSaveData mapSaveData = FacadeMgr.gameData.mapsSave[mapConfig.MapName];
        int currentDepth = FacadeMgr.gameData.CurrentDepth;
        // The position is 1-based, so this node index is zero-based: position 6 gives 5.
        int num = card.index - 1;
        EventConfig eventConfig = card.eventConfig;
        if (eventConfig == null)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90013));
            return;
        }
        FinishInfo finishInfo = new FinishInfo();
        finishInfo.depth = currentDepth;
        finishInfo.eventId = eventConfig.EventName;
        finishInfo.mapName = mcs.currentMapConfig.MapName;
        finishInfo.nodeIndex = num;
        if (FacadeMgr.gameData.GetFinishEvent(finishInfo))
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90013));
            return;
        }
        card.core?.ShowText(eventConfig.ShowCardName);
        FacadeMgr.gameData.currentPassNode = card.saveData;
        FacadeMgr.gameData.currentPassEvent = eventConfig;
        string text = eventConfig.EventTemplatePath;
        // A seeked card always uses its own template. An unseeked card uses the dark-event path
        // only when StimaEvent.CantDoDark() is false and the stamina is empty. For example,
        // unseeked with dark allowed and no stamina gives the dark path; unseeked with stamina
        // left gives its own template.
        if (!card.seeked.Value)
        {
            text = (StimaEvent.CantDoDark() ? eventConfig.EventTemplatePath : (FacadeMgr.gameData.IsEmptyedStima() ? AppConst.darkeventPath : eventConfig.EventTemplatePath));
        }
        else
        {
            text = eventConfig.EventTemplatePath;
        }
        // Same sequence as DoDark: set the template, start the FSM, then enter the start state.
        FacadeMgr.eventMgr.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>(text, false));
        FacadeMgr.eventMgr.Fsm.Start();
        FacadeMgr.eventMgr.SetState(MessageEnum.开始.ToString());
        card.core?.ShowCoreImg(eventConfig);
        // Built from the same fields as the lookup key above, so it names the same map, depth,
        // node and event.
        FinishInfo finishInfo2 = new FinishInfo();
        finishInfo2.depth = currentDepth;
        finishInfo2.nodeIndex = num;
        finishInfo2.mapName = mcs.currentMapConfig.MapName;
        finishInfo2.eventId = eventConfig.EventName;
        FacadeMgr.gameData.ChangeFinishEvent(finishInfo2, false);
        InGameMgr.Board.RefreshMapNodeEventState();
    }
}
public class CardEventMgr
{
    /// <summary>
    /// Every card gets a CardPointEvent; nothing here selects another type.
    /// </summary>
    public static CardEventBase CreateCardEvent()
    {
        return new CardPointEvent();
    }
}
public class MCSMapCardFactory
{
    /// <summary>
    /// Always builds the base map type, whose constructor fills the board's cards at once.
    /// </summary>
    public static MCSMapBase MapFactory(MCS board)
    {
        return new MCSMapBase(board);
    }
}
public class MCSMapBase
{
    protected MCS board;

    /// <summary>
    /// The board is stored before InitDefaultCard runs, because filling reads board.cardsCache.
    /// Since a virtual method is called here, an override runs before a derived constructor's body.
    /// </summary>
    public MCSMapBase(MCS board)
    {
        this.board = board;
        InitDefaultCard();
    }

    /// <summary>
    /// Uses the current map root and depth from game data. A create type other than Constant or
    /// Random leaves the cards unfilled.
    /// </summary>
    protected virtual void InitDefaultCard()
    {
        MapConfig mapConfig = ConfigInfo.GetMapConfig(FacadeMgr.gameData.currentMapRootName.Value);
        DepthInfo cardEvent = mapConfig.GetCardEvent(FacadeMgr.gameData.CurrentDepth);
        switch (mapConfig.MapCreateType)
        {
            case MapCreateType.Constant:
                CreateConstantEventCards(cardEvent);
                break;
            case MapCreateType.Random:
                CreateRandomEventCards(cardEvent, mapConfig);
                break;
        }
    }

    /// <summary>
    /// For each node at this depth, picks one of its events by percent weight. Group events then
    /// take an id from a working copy of the map's event group. In Sequence mode that is the id at
    /// targetIndex - 1, so target 2 in group [A, B, C] gets B. Otherwise it is a random id that is
    /// then removed, so one pass never hands the same entry to two nodes. The chosen id is also
    /// written into the GameEvent itself, and later reads of that object see it.
    /// </summary>
    private void CreateRandomEventCards(DepthInfo depthInfo, MapConfig info)
    {
        CardEventGroupConfig config = CardEventGroupConfig.GetConfig(info.cardEventGroup);
        // Copied so that the removals below leave the config's own list intact.
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        for (int i = 0; i < config.eventConfigs.Count; i++)
        {
            list.Add(config.eventConfigs[i]);
        }
        if (depthInfo != null)
        {
            foreach (NodeInfo nodeInfo in depthInfo.infos)
            {
                // Events with percent 0 can never be picked. The drawn position indexes this
                // filtered list, not nodeInfo.events.
                System.Collections.Generic.List<GameEvent> list2 = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(nodeInfo.events, (GameEvent x) => x.percent != 0));
                float[] rateArray = new float[list2.Count];
                for (int j = 0; j < list2.Count; j++)
                {
                    rateArray[j] = list2[j].percent;
                }
                int index = Utility.RandomByRate100(rateArray, 100);
                GameEvent gameEvent = list2[index];
                MCSCard mCSCard = board.cardsCache[nodeInfo.targetIndex];
                // Set first to the event's own id; the group branch below replaces it.
                mCSCard.saveData.eventId = gameEvent.sepcaleventId;
                mCSCard.gameEvent = gameEvent;
                if (gameEvent.UseGroupEvent)
                {
                    if (config.excuteProcesingType == ExcuteProcesingType.Sequence)
                    {
                        // Target 1 reads element 0, so node targets line up with group order.
                        gameEvent.sepcaleventId = (mCSCard.saveData.eventId = list[nodeInfo.targetIndex - 1]);
                        mCSCard.eventConfig = EventConfig.GetEvent(gameEvent.sepcaleventId);
                        mCSCard.ReLoadCoreImg();
                        mCSCard.stimaValue.SetValue(mCSCard.gameEvent.costStima);
                    }
                    else
                    {
                        int num = Utility.RollIndex(0, list.Count);
                        gameEvent.sepcaleventId = (mCSCard.saveData.eventId = list[num]);
                        list.RemoveAt(num);
                        mCSCard.eventConfig = EventConfig.GetEvent(gameEvent.sepcaleventId);
                        mCSCard.ReLoadCoreImg();
                        mCSCard.stimaValue.SetValue(mCSCard.gameEvent.costStima);
                    }
                    continue;
                }
                mCSCard.eventConfig = EventConfig.GetEvent(gameEvent.sepcaleventId);
                mCSCard.saveData.eventId = gameEvent.sepcaleventId;
                mCSCard.ReLoadCoreImg();
                mCSCard.stimaValue.SetValue(mCSCard.gameEvent.costStima);
            }
        }
    }

    /// <summary>
    /// Fixed mode: each node shows its current run event and that event's cost. Nodes without a
    /// current event keep their defaults, and a null depth leaves the whole board untouched. The
    /// core is shown only for cards that are already face-up.
    /// </summary>
    private void CreateConstantEventCards(DepthInfo depthInfo)
    {
        if (depthInfo == null)
        {
            return;
        }
        for (int i = 0; i < depthInfo.infos.Count; i++)
        {
            NodeInfo nodeInfo = depthInfo.infos[i];
            GameEvent currentRunEvent = nodeInfo.GetCurrentRunEvent();
            if (currentRunEvent != null)
            {
                MCSCard mCSCard = board.cardsCache[nodeInfo.targetIndex];
                mCSCard.gameEvent = currentRunEvent;
                mCSCard.eventConfig = EventConfig.GetEvent(mCSCard.gameEvent.sepcaleventId);
                mCSCard.saveData.eventId = mCSCard.gameEvent.sepcaleventId;
                mCSCard.ReLoadCoreImg();
                mCSCard.stimaValue.SetValue(mCSCard.gameEvent.costStima);
                if (mCSCard.flip.Value)
                {
                    mCSCard.core.ShowCore();
                }
            }
        }
    }
}
/// <summary>
/// Text label that types out the first argument of each ShowMessageOnBoard message. It is
/// registered from Awake until OnDestroy.
/// </summary>
public class MessageBoard : UnityEngine.MonoBehaviour
{
    public UnityEngine.UI.Text message;

    private DG.Tweening.Tween doText;

    private void Awake()
    {
        FacadeMgr.AddMessage(Commands.ShowMessageOnBoard, this, OnMessage);
        if (message == null)
        {
            message = GetComponent<UnityEngine.UI.Text>();
        }
    }

    /// <summary>
    /// Kills the previous typing tween and empties the label at once, so a new message never
    /// continues from the old text. The new text then types over 2 s.
    /// </summary>
    private void OnMessage(object[] parms)
    {
        doText.Kill();
        message.DOText("", 0f);
        doText = message.DOText(parms[0].ToString(), 2f);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.ShowMessageOnBoard, this);
    }
}
/// <summary>
/// World-map screen. It moves a camera rig above the selected map root, shows the Select marker
/// when the move ends, and types the map's display name.
/// </summary>
public class MainMapSystem : MUIBase
{
    private UnityEngine.Transform CamRig;

    private UnityEngine.GameObject Select;

    private UnityEngine.UI.Text RootName;

    private DG.Tweening.Tween lastAni;

    private DG.Tweening.Tween t;

    /// <summary>
    /// Resets the time scale to 1 and finds Select and CamRig by name, so both must exist in the
    /// scene when this UI opens. The first camera move waits 0.3 s on a UniRx timer tied to this
    /// object's lifetime. The try block covers only creating that subscription, not the later
    /// callback.
    /// </summary>
    public override void OnAwake()
    {
        base.OnAwake();
        UnityEngine.Time.timeScale = 1f;
        Select = UnityEngine.GameObject.Find("Select");
        CamRig = UnityEngine.GameObject.Find("CamRig").transform;
        RootName = Utility.FindChild<UnityEngine.UI.Text>(transform, "TitleName");
        FacadeMgr.AddMessage(Commands.MoveToMap, this, OnMoveToMap);
        FacadeMgr.AddMessage(Commands.HideMapSelect, this, HideSelect);
        FacadeMgr.AddMessage(Commands.ShowMapSelect, this, ShowSelect);
        RootName.text = "";
        Select.SetActive(false);
        FacadeMgr.uiMgr.OpenUI(SystemType.QuestSystem);
        try
        {
            UniRx.Observable.Timer(System.TimeSpan.FromSeconds(0.30000001192092896)).Subscribe(delegate (long x)
            {
                MoveToCurrentMap();
            }).AddTo(this);
        }
        catch (System.Exception)
        {
            UnityEngine.Debug.Log(">>>");
        }
    }

    /// <summary>
    /// Stops lastAni if one is set.
    /// </summary>
    private void GetMessage()
    {
        MapConfig mapConfig = ConfigInfo.GetMapConfig(MonoSingleton<MapManager>.Instance.GetCurrentMap().mapName);
        if (lastAni != null)
        {
            lastAni.Kill();
        }
    }

    private void ShowSelect(object[] parms)
    {
        MoveToMapCameraToMapRoot(MonoSingleton<MapManager>.Instance.GetCurrentMap());
        GetMessage();
    }

    private void HideSelect(object[] parms)
    {
        Select.SetActive(false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        FacadeMgr.RemoveMessage(Commands.MoveToMap, this);
        FacadeMgr.RemoveMessage(Commands.HideMapSelect, this);
        FacadeMgr.RemoveMessage(Commands.ShowMapSelect, this);
    }

    private void OnMoveToMap(object[] parms)
    {
        MapRootPoint map = parms[0] as MapRootPoint;
        MoveToMapCameraToMapRoot(map);
        GetMessage();
    }

    [UnityEngine.ContextMenu("Do")]
    public void MoveToCurrentMap()
    {
        MapRootPoint currentMap = MonoSingleton<MapManager>.Instance.GetCurrentMap();
        MoveToMapCameraToMapRoot(currentMap);
    }

    /// <summary>
    /// Killing the previous move tween keeps two moves from competing for the rig. The target is
    /// the map root plus (4, 430, 13): a root at (100, 0, 50) sends the rig to (104, 430, 63) over
    /// 1.5 s. Select is hidden during the move and shown again only on completion; a killed tween
    /// skips its OnComplete.
    /// </summary>
    public void MoveToMapCameraToMapRoot(MapRootPoint map)
    {
        Select.SetActive(false);
        if (t != null)
        {
            t.Kill();
        }
        t = CamRig.transform.DOMove(map.transform.position + new UnityEngine.Vector3(4f, 430f, 13f), 1.5f);
        t.OnComplete(delegate
        {
            Select.SetActive(true);
        });
        ChangeMapName(map);
        FacadeMgr.uiMgr.OpenUI(SystemType.ShowCurrentPosView, map.name);
    }

    public void DoScalerMapRoot(MapRootPoint map, float scaler)
    {
        map.transform.DOScale(scaler, 0.6f);
    }

    private void ChangeMapName(MapRootPoint map)
    {
        RootName.DOText(ConfigInfo.GetMapConfig(map.name).ShowName, 0.5f);
    }

    /// <summary>
    /// Expects the previous root in parms[0] and the new one in parms[1]. The camera goes to the
    /// new root, the old root scales back to 1 and the new one to 3, each over 0.6 s.
    /// </summary>
    private void OnSelectMap(object[] parms)
    {
        MapRootPoint map = parms[0] as MapRootPoint;
        MapRootPoint map2 = parms[1] as MapRootPoint;
        MoveToMapCameraToMapRoot(map2);
        UnityEngine.Debug.Log(map2.name);
        DoScalerMapRoot(map, 1f);
        DoScalerMapRoot(map2, 3f);
        GetMessage();
    }

    /// <summary>
    /// Narrows the main camera's field of view to 25 over 1.5 s. ZoomOut restores it to 50, and
    /// MapConfirm pairs the two around its alert.
    /// </summary>
    public void ZoomIn()
    {
        UnityEngine.Camera.main.DOFieldOfView(25f, 1.5f);
    }

    public void ZoomOut()
    {
        UnityEngine.Camera.main.DOFieldOfView(50f, 1.5f);
    }
}
public class MapConfirm : HutongGames.PlayMaker.FsmStateAction
{
    private UnityEngine.GameObject alert;

    /// <summary>
    /// Entering while alert is set does nothing. Otherwise it zooms in and shows a confirm alert
    /// for the current map, captured once when the alert opens. Confirm stores that map's root
    /// name, closes the chapter UI and loads the InGame scene asynchronously. Cancel zooms out and
    /// returns the FSM to UpdateSelect.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        if (alert != null)
        {
            return;
        }
        MainMapSystem ui = FacadeMgr.uiMgr.GetUI<MainMapSystem>(SystemType.MainMap);
        ui.ZoomIn();
        MapRootPoint currentMap = MonoSingleton<MapManager>.Instance.GetCurrentMap();
        alert = FacadeMgr.uiMgr.ShowAlert(delegate
        {
            FacadeMgr.gameData.currentMapRootName.Value = currentMap.name;
            FacadeMgr.uiMgr.GetUI<ChapterSystem>(SystemType.Charpter).Close();
            FacadeMgr.sceneMgr.LoadSceneAsync("InGame");
        }, delegate
        {
            ui.ZoomOut();
            Fsm.SetState("UpdateSelect");
        }, "", string.Format(Localization.Get(90001), ConfigInfo.GetMapConfig(currentMap.mapName).ShowName), Localization.Get(401252), Localization.Get(200297));
    }
}
public class CompareStart : HutongGames.PlayMaker.FsmStateAction
{
    /// <summary>
    /// Branches on GameSaveMgr.FirstEnter(). When it is false, one start event is sent and game
    /// data is left as it is. When it is true, game data is reinitialised first and the other event
    /// is sent.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        if (!GameSaveMgr.FirstEnter())
        {
            InGameMgr.MapController.SendEvent(MessageEnum.第一次开始.ToString());
        }
        else
        {
            GameSaveMgr.ReInitGameData();
            InGameMgr.MapController.SendEvent(MessageEnum.继续游玩.ToString());
        }
    }
}
public class SendCommand : HutongGames.PlayMaker.FsmStateAction
{
    public Commands command;

    public string EventName;

    /// <summary>
    /// Broadcasts the configured command on every entry, then forwards EventName to the map
    /// controller unless it is empty.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.BoardMessage(command, this);
        if (!EventName.Equals(""))
        {
            InGameMgr.MapController.SendEvent(EventName);
        }
    }
}
public class ReInitAllGameData : HutongGames.PlayMaker.FsmStateAction
{
    public string StateName;

    /// <summary>
    /// Reinitialises game data before the jump, so StateName's actions see fresh data.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        GameSaveMgr.ReInitGameData();
        Fsm.SetState(StateName);
    }
}
public class ChooseYourStartRoot : HutongGames.PlayMaker.FsmStateAction
{
    /// <summary>
    /// Does nothing beyond the base OnEnter.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
    }
}
public class MoveToStartPoint : HutongGames.PlayMaker.FsmStateAction
{
	/// <summary>
	/// Only broadcasts the move-to-start command; any move is made by whoever listens for it.
	/// </summary>
	public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.BoardMessage(Commands.移动至起始位置, this);
    }
}
public class MapSelect : HutongGames.PlayMaker.FsmStateAction
{
    /// <summary>
    /// Listens for hot keys while in this state. Only a confirm key removes the listener and
    /// switches to MapConfirm; any other key leaves it registered.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.AddMessage(Commands.HotKeyDown, this, OnHotKeyDown);
    }

    private void OnHotKeyDown(object[] parms)
    {
        UnityEngine.Debug.Log("????");
        if (parms[0].ToString() == "confirm")
        {
            FacadeMgr.RemoveMessage(Commands.HotKeyDown, this);
            Fsm.SetState("MapConfirm");
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
