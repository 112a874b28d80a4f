/*
 * Side panel that lists up to maxShow tracked quests, each with the message for its current step.
 * Each line is a button that opens the task system on that quest. Open and every QuestChanged
 * message rebuild the text, and QuestUp reorders the panel among its siblings. When nothing is
 * shown, the panel is made invisible through its canvas group instead of being deactivated.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class QuestSystem : MUIBase
{
    public int maxShow = 3;
    private CanvasGroup _canvasGroup;
    public GameObject contentItem;
    public Transform layout;
    public override void OnAwake()
    {
        base.OnAwake();
        _canvasGroup = GetComponentInChildren<CanvasGroup>();
        Button _close = Utility.FindChild<Button>(transform, "Close");
        _close.onClick.AddListener(() =>
        {
            Close();
        });
        command.AddMessage(Commands.QuestChanged, this, OnQuestChange);
        command.AddMessage(Commands.QuestUp, this, UIOpened);
    }

    private void UIOpened(object[] parms)
    {
        // Places this panel directly after the given transform; any other argument type is
        // ignored.
        if (parms[0] is Transform)
        {
            var tran = parms[0] as Transform;
            transform.SetSiblingIndex(tran.transform.GetSiblingIndex() + 1);
        }
    }

    private void OnQuestChange(object[] parms)
    {
        SetQuestText();
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        SetQuestText();
    }

    List<Text> trackItems;
    private void SetQuestText()
    {
        // With no quest data at all, the panel is hidden.
        if (FacadeMgr.gameData.questStatus == null)
        {
            _canvasGroup.alpha = 0;
            return;
        }
        // The text slots are built once, maxShow of them, and each gets a Button so its line can
        // be clicked; later calls reuse them.
        if (trackItems == null || (trackItems != null && trackItems.Count == 0))
        {
            trackItems = new List<Text>();
            for (int i = 0; i < maxShow; i++)
            {
                var go = ResourceMgr.CreateUIPrefab(contentItem, layout, false);
                var text = go.GetComponent<Text>();
                trackItems.Add(text);
                go.AddComponent<Button>();
            }
        }
        var index = 0;
        var hasQuest = false;
        //侧边显示
        foreach (var item in trackItems)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var kv in FacadeMgr.gameData.questStatus)
        {
            var config = QuestConfigInfo.GetQuest(kv.Key);
            var state = kv.Value.GetLastState();
            if (config == null)
            {
                continue;
            }
            // The last state must index into the quest's messages: with 3 messages, only states 0
            // to 2 are shown.
            if (state < 0 || state > config.messages.Count - 1)
            {
                continue;
            }
            if (!FacadeMgr.gameData.GetTaskTraceState(kv.Key))
            {
                continue;
            }
            // Only quests that passed the filters are counted, so with maxShow at 3 the fourth
            // tracked quest ends the loop.
            if (index >= maxShow)
            {
                break;
            }
            var sb = new StringBuilder();
            // The header uses the quality colour, the quest type, a 1-based position among the
            // shown lines, and the quest name.
            sb.AppendLine(string.Format("<b><color=#{0}>【{1}】 {2}. {3}</color></b>",ColorMgr.GetPropQualityHex(config.quality) ,config.GetGameQuestType(), index+1, config.ShowName));
            if (config.messages.Count > state)
            {
                sb.AppendLine(config.messages[state].Message);
                hasQuest = true;
                var _text = trackItems[index];
                _text.text = sb.ToString();
                var _textbutton = _text.GetComponent<Button>();
                // Listeners are replaced because slots are reused across rebuilds. config is a new
                // variable on each iteration, so each button opens its own quest.
                _textbutton.onClick.RemoveAllListeners();
                _textbutton.onClick.AddListener(() =>
                {
                    FacadeMgr.uiMgr.OpenUI(SystemType.TaskSystem, config);
                });
                ColorBlock cb = _textbutton.colors;
                cb.normalColor = Color.white;
                cb.highlightedColor = new Color(1f, 0.59f, 0f);
                cb.pressedColor = new Color(1f, 0.03f, 0.12f);
                cb.disabledColor = Color.gray;
                _textbutton.colors = cb;
                _text.gameObject.SetActive(true);
                index++;
            }
        }
        // The panel is visible only if at least one line was filled; it then becomes the first
        // sibling, which draws it behind its siblings.
        _canvasGroup.alpha = hasQuest ? 1 : 0;
        transform.SetSiblingIndex(0);
    }
}
