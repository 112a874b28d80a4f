/*
 * Shows a narrative event. Open takes an EventConfig, NodeSaveData, an optional card Sprite, the
 * body text and an EventSelections array. It types the body text out, shows the card art and
 * title, and builds one button per selection whose condition passes. Choosing a button, by click
 * or by keys A1 to A6 in Update, sends that selection's 1-based position in the array to the event
 * manager. showBGFade records whether the panel is already faded in, so a repeated Open refreshes
 * the content without replaying base.Open and the fade-in. Close clears it only once the fade-out
 * completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using Coffee.UIEffects;
using System;
using DG.Tweening.Plugins.Options;

using TMPro;

public class ContentEventPanel : MUIBase
{
    public Text title;
    public Text content;
    public TextMeshProUGUI content2;
    public Transform selection;
    public CanvasGroup cg;
    public Image cardView;
    public Image Icon;
    public GameObject Card;
    private EventConfig ec;
    private NodeSaveData saveData;
    private string contentValue;
    private Sprite view;
    private EventSelections[] selections;
    /// <summary>
    /// True from the first Open until the Close fade finishes; it gates base.Open and the fade-in.
    /// </summary>
    private bool showBGFade = false;
    public UITransitionEffect TransitionEffect;
    /// <summary>
    /// Input button names polled in Update. Index i triggers the i-th visible selection, so at most
    /// six selections can be reached by keys.
    /// </summary>
    private string[] Selections = new string[6] { "A1", "A2", "A3", "A4", "A5", "A6" };
    /// <summary>
    /// The running body-text tweens are kept so a later Open can kill them before starting new
    /// ones.
    /// </summary>
    Tween textPlayer;
    TweenerCore<string, string, StringOptions> TweenerCore;

    public override void Close(params object[] parms)
    {
        // 关闭卡牌界面过渡到关闭事件界面
        cg.DOFade(0, 1f).OnComplete(
                                    () =>
                                    {
                                        // base.Close runs only after the one-second fade, so the
                                        // panel stays visible while it fades.
                                        base.Close(parms);
                                        showBGFade = false;
                                    }
                                    );

        // These broadcasts go out at once, not after the fade.
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        FacadeMgr.BoardMessage(Commands.ContentSystemClose, this);
    }

    public override void Open(params object[] parms)
    {
        Debug.Log(Localization.Get(90428));
        // parms must hold at least five entries in this order, and parms[3] must be non-null
        // because ToString is called on it.
        ec = parms[0] as EventConfig;
        saveData = parms[1] as NodeSaveData;
        view = parms[2] as Sprite;
        contentValue = parms[3].ToString();
        selections = parms[4] as EventSelections[];

        if (showBGFade == false)
        {
            base.Open(parms);
        }

        ClearAllSelections();
        CreateSelection();

        // Random.Range with ints excludes the upper bound, so the clip suffix runs from 1 to 11.
        SoundManager.Create2DAudio("Audios/BookPage/Book Page 1_" + UnityEngine.Random.Range(1, 12).ToString(), GameSoundType.SE);

        title.text = "";

        // Killing the previous tweens first stops an older text tween from writing into the labels
        // that are cleared next.
        textPlayer?.Kill();
        TweenerCore?.Kill();
        content.text = "";
        content2.text = "";
        Color32 color = Color.white;
        color.a = 0;
        content.color = color;
        content.DOFade(1f, 1f);
        content2.DOFade(1f, 1f);

        // timeDelay is in characters per second, and Japanese types three times faster. For
        // example, 50 characters at 20 gives 2.5 s, which the CJK path keeps and the other path
        // clamps to 2.
        float timeDelay = 20;
        if (MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage == Language.jp)
        {
            timeDelay = 60;
        }

        if (!string.IsNullOrEmpty(contentValue))
        {
            // Spaces become non-breaking spaces so the label does not wrap lines at them while the
            // text is revealed.
            string text = contentValue.Replace(" ", "\u00A0");

            if (MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage == Language.cn ||
                 MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage == Language.jp ||
                 MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage == Language.tc ||
                 MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage == Language.ko)
            {
                // CJK languages use the legacy Text label with DOText. The true argument enables
                // rich text so tags are not typed out character by character.
                textPlayer = content.DOText(text, Mathf.Clamp(text.Length / timeDelay, 1, 3), true);
                content.gameObject.SetActive(true);
                content2.gameObject.SetActive(false);
            }
            else
            {
                string ContentStr = text;
                // Other languages tween a string from empty to the full text into the TextMeshPro
                // label, and SetOptions(true) turns on rich-text handling for the string tween.
                TweenerCore = DOTween.To(() => string.Empty, value => { content2.text = value; }, ContentStr,
                                  Mathf.Clamp(text.Length / timeDelay, 1, 2)).SetEase(Ease.Linear);
                TweenerCore.SetOptions(true);
                content2.gameObject.SetActive(true);
                content.gameObject.SetActive(false);
            }
        }

        // The whole panel fades in only on the first Open since the last Close.
        if (!showBGFade)
        {
            cg.alpha = 0;
            cg.DOFade(1, 1f);
        }

        if (!showBGFade)
        {
            showBGFade = true;
        }


        // When no sprite is passed, the card back is shown and the event's own CardSpritePath art
        // goes on the separate Icon. A failed load keeps the Icon's previous sprite.
        if (view != null)
        {
            cardView.sprite = view;
            Icon.gameObject.SetActive(false);
        }
        else
        {
            var eventConfig = EventConfig.GetEvent(saveData.eventId);
            var sprite = ResourceMgr.LoadSprite(eventConfig.CardSpritePath);
            Icon.gameObject.SetActive(true);
            if (sprite)
            {              
                Icon.sprite = sprite;
            }
            cardView.sprite = ResourceMgr.LoadSprite("Sprites/CardBack1");
        }

        // title was cleared above, so this runs whenever ShowCardName is non-empty and types the
        // name in over one second.
        if (title.text != ec.ShowCardName && !string.IsNullOrEmpty(ec.ShowCardName))
        {
            title.DOText(ec.ShowCardName, 1f);
        }



        //卡牌界面到事件界面过渡效果

        TransitionEffect.Show(show: true);
    }

    //清空选项
    public void ClearAllSelections()
    {
        // Empties the tracked list and destroys every child of selection, so old buttons never
        // stay beside new ones. Open calls it, and CreateSelection calls it again.
        if (selects == null)
            selects = new List<GameObject>();
        else
            selects.Clear();
        NGUITools.DestroyChildren(selection);
    }

    //生成选项
    private void CreateSelection()
    {
        ClearAllSelections();

        // realIndex numbers only the visible buttons, while targetIndex keeps the array position.
        // If the second of three selections is hidden, the third shows as "2." but sends "3".
        int realIndex = 0;

        if (selections != null)
        {
            for (int i = 0; i < selections.Length; i++)
            {
                int targetIndex = i + 1;
                var rule = selections[i];

                // An empty luaEventCompare always shows the choice. A leading '>' means the rest
                // is passed to LuaSumlator.GetEventCod and invoked; otherwise ConditionMgr checks
                // the whole string.
                if (!string.IsNullOrEmpty(rule.luaEventCompare))
                {
                    if (rule.luaEventCompare[0] == '>')
                    {
                        if (!LuaSumlator.GetEventCod(rule.luaEventCompare.Substring(1)).Invoke())
                            continue;
                    }
                    else
                    {
                        if (!ConditionMgr.CheckCondition(rule.luaEventCompare))
                        {
                            continue;
                        }
                    }
                }

                var o = ResourceMgr.CreateUIPrefab("MCSEventSystem/EventSelect", selection);
                selects.Add(o);
                // rule and targetIndex are declared inside the loop, so each listener captures its
                // own values.
                o.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Clicks are ignored while another scene is loading.
                    if (FacadeMgr.uiMgr.isLoadingOtherScene)
                        return;

                    // transitionCondition is checked at click time with the same '>' convention;
                    // if it fails, nothing is sent.
                    if (!string.IsNullOrEmpty(rule.transitionCondition))
                    {
                        if (rule.transitionCondition[0] == '>')
                        {
                            if (LuaSumlator.GetEventCod(rule.transitionCondition.Substring(1)).Invoke())
                            {
                                FacadeMgr.eventMgr.SendEvent(
                                   targetIndex.ToString());
                            }
                        }
                        else if (ConditionMgr.CheckCondition(rule.transitionCondition))
                        {
                            FacadeMgr.eventMgr.SendEvent(
                               targetIndex.ToString());
                        }
                    }
                    else
                    {
                        FacadeMgr.eventMgr.SendEvent(
                                    targetIndex.ToString());
                    }
                });

                realIndex += 1;

                // In debug mode the raw selectSelect text is shown instead of the localized
                // string; otherwise localizationId must have a value.
                if (MonoSingleton<FacadeMgr>.Instance.Debug)
                {
                    Utility.FindChild<Text>(o.transform, "Text").text = realIndex + ". " + rule.selectSelect;
                }
                else
                {
                    Utility.FindChild<Text>(o.transform, "Text").text = realIndex + ". " + Localization.Get(rule.localizationId.Value);
                }
            }
        }
    }

    /// <summary>
    /// Buttons are kept in creation order, which matches the numbers shown and the key order used
    /// in Update.
    /// </summary>
    public List<GameObject> selects = new List<GameObject>();

    /// <summary>
    /// Key input is ignored while a dialog or the prop store is open, so keys A1 to A6 cannot pick
    /// a choice behind them.
    /// </summary>
    private void Update()
    {
        DialogSystem dialogSystem = FacadeMgr.uiMgr.GetUI<DialogSystem>(SystemType.DialogSystem);
        if (dialogSystem != null && (dialogSystem.gameObject.activeSelf))
        {
            return;
        }
        
        // Any exception from looking up the store is swallowed, and key handling continues.
        try
        {
            StoreSystem storeSystem = FacadeMgr.uiMgr.GetUI<StoreSystem>(SystemType.PropStore);
            if (storeSystem != null && (storeSystem.gameObject.activeSelf))
            {
                return;
            }
        }
        catch (Exception) { }

        // The loop is bounded by both counts. With eight buttons only the first six have keys, and
        // with two buttons only A1 and A2 act.
        for (int i = 0; i < selects.Count && i < Selections.Length; i++)
        {
            if (Input.GetButtonDown(Selections[i]))
            {
                // Invoking onClick runs the same listener as a mouse click, including its
                // scene-load and transition checks.
                selects[i].GetComponent<Button>().onClick.Invoke();
            }
        }
    }

    //检测当前组件在同层级是否在顶端   然后才会进行操作
    private bool checkTrigger()
    {
        // Returns false when a next sibling exists and is active, since that panel is drawn above
        // this one; as the last sibling it returns true. The next sibling is expected to carry an
        // MUIBase component.
        var z = transform.GetSiblingIndex();
        if (transform.parent.childCount - 1 > z)
        {
            if (transform.parent.GetChild(z + 1)
               .GetComponent<MUIBase>().gameObject.activeSelf)
            {
                return false;
            }
        }

        return true;
    }
}
