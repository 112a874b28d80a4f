/*
 * Quest log window. Open sorts every quest status into finished, in-progress and failed
 * dictionaries, then clicks the in-progress tab. Each tab points showDir at one dictionary, and
 * ShowTask reuses or creates one row per quest key, hides rows outside that tab, then selects
 * lastPick or the first entry. Selecting a row calls GetMessage, which rebuilds the detail pane
 * from the quest's current state: stage text, collect-item objectives and reward props, all
 * tracked in createViews so they are cleared on the next selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using TableConfig;
using System.Linq;
using System.Text;
using UniRx;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class TaskSystem : MUIBase {
    [SerializeField] private Button onProcessingBtn;
    [SerializeField] private Button onFinishedBtn;
    [SerializeField] private Button onFailBtn;
    public GameObject taskItem;
    public Transform taskRoot;
    [FormerlySerializedAs("contentText")]
    public Transform contents;
    [SerializeField]
    private Button close;
    [SerializeField]
    private Text processingTitle;
    [SerializeField]
    private Text onfinishedTitle;
    public Text failTitle;
    public Text taskContent;
    public Transform awardsContent;
    public GameObject awardTip;
    /// <summary>
    /// Holds a reference to one of the three status dictionaries, not a copy. Because Open clears
    /// and refills those same dictionaries, showDir stays valid between openings.
    /// </summary>
    Dictionary<string, QuestStatus> showDir = new Dictionary<string, QuestStatus>();
    /// <summary>
    /// Rows keyed by quest name, kept across tabs and openings. Rows are hidden and reused; this
    /// class never destroys them.
    /// </summary>
    Dictionary<string, GameObject> items = new Dictionary<string, GameObject>();
    Dictionary<string, QuestStatus> onprocessing;
    Dictionary<string, QuestStatus> processed;
    Dictionary<string, QuestStatus> failed;
    /// <summary>
    /// Views built by GetMessage, handed to Utility.ResetCache at the start of each GetMessage
    /// call.
    /// </summary>
    List<GameObject> createViews = new List<GameObject>();
    /// <summary>
    /// Quest to preselect, taken from the first Open argument. Open resets it to null first.
    /// </summary>
    public QuestConfig lastPick;

    public GameObject objectiveTitle;
    public Transform objectiveLayout;
    
    public override void OnAwake()
    {
        close.onClick.AddListener(() => { Close(); });
        base.OnAwake();
        onProcessingBtn.OnClickAsObservable().Subscribe(x => { OnProcessing(); }).AddTo(this);
        onFinishedBtn.OnClickAsObservable().Subscribe(x => { OnFinished(); }).AddTo(this);
        onFailBtn.OnClickAsObservable().Subscribe(x => { OnFailBtn(); }).AddTo(this);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // Reset so that a previous pick does not carry into an Open called without arguments. A
        // first argument that is not a QuestConfig also leaves it null, through the as cast.
        lastPick = null;
        if (parms.Length >= 1){
            lastPick = parms[0] as QuestConfig;
        }
        // Each dictionary is allocated once and cleared on later openings, which keeps showDir's
        // reference valid.
        if (processed == null){
            processed = new Dictionary<string, QuestStatus>();
        }else{
            processed.Clear();
        }
        foreach (var item in FacadeMgr.gameData.questStatus)
        {
            var quest = QuestConfigInfo.GetQuest(item.Key);
            // A quest counts as finished when its last reached state equals the final message
            // index and it has not failed (-1). For example, with 4 messages GetLastState() must
            // return 3.
            if (quest != null && !string.IsNullOrEmpty(item.Key) &&
                quest.messages.Count - 1 == item.Value.GetLastState() && item.Value.currentState != -1)
            {
                processed.Add(item.Key, item.Value);
            }
        }
        if (onprocessing == null)
        {
            onprocessing = new Dictionary<string, QuestStatus>();
        }else{
            onprocessing.Clear();
        }
        foreach (var item in FacadeMgr.gameData.questStatus) {
            var quest = QuestConfigInfo.GetQuest(item.Key);
            // The complement of the finished test: any quest that has not failed and whose last
            // state is not messages.Count - 1.
            if (quest != null && !string.IsNullOrEmpty(item.Key) &&
                quest.messages.Count - 1 != item.Value.GetLastState() && item.Value.currentState != -1)
            {
                onprocessing.Add(item.Key, item.Value);
            }
        }

        if (failed == null){
            failed = new Dictionary<string, QuestStatus>();
        }else{
            failed.Clear();
        }
        foreach (var item in FacadeMgr.gameData.questStatus) {
            var quest = QuestConfigInfo.GetQuest(item.Key);
            // Failed means currentState is -1, whatever the progress. Quests without a config are
            // skipped in all three passes.
            if (quest != null && !string.IsNullOrEmpty(item.Key) &&
                item.Value.currentState == -1)
            {
                failed.Add(item.Key, item.Value);
            }
        }

        // Invoking the tab's onClick runs the OnProcessing subscription, so Open ends on the
        // in-progress list.
        onProcessingBtn.onClick.Invoke();
    }

    void OnFinished()
    {
        showDir = processed;
        ShowTask();
    }

    void OnProcessing()
    {
        showDir = onprocessing;
        ShowTask();
    }

    void OnFailBtn()
    {
        showDir = failed;
        ShowTask();
    }

    void ShowTask()
    {
        if (showDir == null)
            return;
        // Every row is hidden first, so only the current tab's quests are shown again below.
        foreach (var item in items)
        {
            item.Value.SetActive(false);
        }

        foreach (var item in showDir)
        {
            GameObject go = null;
            QuestConfig quest = QuestConfigInfo.GetQuest(item.Key);
            // A quest's row is created and wired the first time its key is shown. The click
            // handler captures this item and quest, so later clicks pass the QuestStatus object
            // seen when the row was built.
            if (!items.ContainsKey(item.Key)) {
                go = ResourceMgr.CreateUIPrefab(taskItem, taskRoot);
                items.Add(item.Key, go);
                go.GetComponent<Button>().OnClickAsObservable().Subscribe(x =>
                {
                    Utility.CreateSelecting(go.transform, "selecting");
                    GetMessage(item.Value);
                }).AddTo(go);
                var toggle = Utility.FindChild<Toggle>(go.transform, "Toggle");
                // isOn is set before the listener is added, so this initial assignment does not
                // call ChangeTaskTraceState.
                toggle.isOn = FacadeMgr.gameData.GetTaskTraceState(item.Key);
                toggle.onValueChanged.AddListener(x =>
                {
                    FacadeMgr.gameData.ChangeTaskTraceState(item.Key);
                    // ChangeTaskTraceState has already run at this point. If TrackNotEngough
                    // returns true, a QuestChanged message is sent along with a popup chosen by
                    // the new toggle value x; otherwise only message 546 is shown.
                    if (FacadeMgr.gameData.TrackNotEngough())
                    {
                        FacadeMgr.BoardMessage(Commands.QuestChanged, this);
                        FacadeMgr.uiMgr.ShowPopMessage(string.Format(x ? Localization.Get(90592) : Localization.Get(90593),
                            ColorMgr.GetPropQualityHex(quest.quality), quest.ShowName));
                    }
                    else
                    {
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(546));
                    }
                });
            }
            else
            {
                go = items[item.Key];
            }

            // GetLastState is zero-based, so adding one gives the number of reached states. The
            // track toggle is hidden once that equals messages.Count, for example 4 of 4.
            var state = item.Value.GetLastState() + 1;
            Utility.FindChild<Toggle>(go.transform, "Toggle").gameObject.SetActive(state!=quest.messages.Count);
            var title = string.Format(Localization.Get(90591), ColorMgr.GetPropQualityHex(quest.quality), quest.ShowName,quest.GetGameQuestType());
            Utility.FindChild<Text>(go.transform, "title").text = title;
            Utility.FindChild<Image>(go.transform, "quality").color =
                ColorMgr.GetPropQuality(quest.quality);
            go.SetActive(true);
        }
        // Auto-select: lastPick wins if it is in the current tab; otherwise the first key in
        // dictionary enumeration order is used. Invoking onClick runs the row's handler and so
        // calls GetMessage.
        if (items.Count != 0)
        {
            if (lastPick != null && showDir.ContainsKey(lastPick.name))
            {
                if (items.ContainsKey(lastPick.name))
                    items[lastPick.name].GetComponent<Button>().onClick.Invoke();
            }
            else
            if (showDir.Count>0){
                items[showDir.Keys.First()].GetComponent<Button>().onClick.Invoke();
            }
        }
        // The tab titles show the counts of all three lists, whichever tab is active.
        onfinishedTitle.text = string.Format(Localization.Get(90594), processed.Count);
        processingTitle.text = string.Format(Localization.Get(90595), onprocessing.Count);
        failTitle.text = string.Format(Localization.Get(1000447), failed.Count);
    }
    
    public void GetMessage(QuestStatus value)
    {
        // Views from the previous selection are cleared before new ones are built.
        Utility.ResetCache(createViews);
        int state = value.currentState;
        // Details come from currentState, not from the last reached state used for sorting. With
        // no config for that state, the method returns before building anything or toggling any
        // panel.
        var stateConfig = value.GetStateConfig(state);
        if (stateConfig == null)
            return;
        // Localized format 90596 is filled with a literal "*" and the stage message.
        string showMessage = string.Format(Localization.Get(90596),"*",stateConfig.Message);
        
        // Clones the taskContent template into contents and activates it only after its text is
        // set.
        GameObject go = ResourceMgr.CreateUIPrefab(taskContent.gameObject, contents);
        StringBuilder infoSb = new StringBuilder();
        // Optional prefixes: the map name in brackets followed by two spaces, then the event card
        // name in brackets, which ends the line, then the message on its own line.
        if(!string.IsNullOrEmpty(stateConfig.mapName))
        infoSb.Append($"<color=#00ff00>【{ConfigInfo.GetMapConfig(stateConfig.mapName).ShowName}】</color>  ");
        if(!string.IsNullOrEmpty(stateConfig.EventName))
        infoSb.AppendLine($"<color=#99ff00>【{EventConfig.GetEvent(stateConfig.EventName).ShowCardName}】</color>  ");
        infoSb.AppendLine(showMessage);
        go.GetComponent<Text>().text = infoSb.ToString();
        createViews.Add(go);
        go.gameObject.SetActive(true);

        // The objective and reward sections start hidden. Each is shown only when at least one
        // entry is built, so a stage with neither shows just the text.
        awardsContent.gameObject.SetActive(false);
        awardTip.SetActive(false);
        objectiveLayout.gameObject.SetActive(false);
        objectiveTitle.SetActive(false);
        var objectiveCreatedCount = 0;
        if (stateConfig.QuestObjectiveBases!=null && stateConfig.QuestObjectiveBases.Count!=0)
        {
            for (int i = 0; i < stateConfig.QuestObjectiveBases.Count; i++)
            {
                // Only collect-items objectives produce rows. Other objective kinds are skipped
                // and not counted, so a stage with only those kinds keeps the objective section
                // hidden.
                if (stateConfig.QuestObjectiveBases[i] is QuestCollectItemsObjective)
                {
                    var temCollect = stateConfig.QuestObjectiveBases[i] as QuestCollectItemsObjective;
                    var prop = ConfigInfo.GetProp(temCollect.CollectionPropId);
                    var awardPrefab = ResourceMgr.CreateUIPrefab("TaskSystem/TaskAward", objectiveLayout);
                    awardPrefab.GetComponent<TaskAward>().SetDataView(prop,temCollect.CollectionNum);
                    createViews.Add(awardPrefab);
                    objectiveCreatedCount++;
                }
            }
            if (objectiveCreatedCount>0)
            {
                objectiveLayout.gameObject.SetActive(true);
                objectiveTitle.SetActive(true);
            }
        }

        if (stateConfig.props != null)
        {
            for (int i = 0; i < stateConfig.props.Count; i++)
            {
                var prop = stateConfig.props[i];
                var propConfig = ConfigInfo.GetProp(prop.propId);
                // Each reward prop becomes a TaskAward row under awardsContent, showing its prop
                // config and amount.
                var awardPrefab = ResourceMgr.CreateUIPrefab("TaskSystem/TaskAward", awardsContent);
                awardPrefab.GetComponent<TaskAward>().SetDataView(propConfig, prop.num);
                createViews.Add(awardPrefab);
            }

            var hasAward = stateConfig.props.Count != 0;
            awardsContent.gameObject.SetActive(hasAward);
            awardTip.SetActive(hasAward);
        }
    }
}
