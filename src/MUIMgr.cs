/*
 * Central UI manager: it keeps a registry of windows keyed by SystemType, a back stack used by
 * PopUI, a list of MUISystem panels, and lazily created canvases that layer different kinds of UI.
 * OpenUI instantiates a window's prefab the first time and relies on that window registering
 * itself through AddUI, after which Open, Close, Refresh and GetUI all go through the registry.
 * Toast messages are queued by ShowPopMessage or ShowPopMessageTop and drained, one per queue per
 * second, by the timer set up in Initialize. Dispose, also run when the start scene loads, clears
 * the stack and destroys every registered window not marked NoDispose.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UniRx;
using UnityEngine.EventSystems;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
[XLua.CSharpCallLua]
public class MUIMgr : ManagerBase
{
    MeloMessage mel;
    /// <summary>
    /// Lazily instantiates the Melo prefab under the main Canvas on first access and reuses that
    /// instance afterwards.
    /// </summary>
    public MeloMessage Mel
    {
        get
        {
            if (mel == null)
            {
                mel = ResourceMgr.CreateUIPrefab("Melo", Canvas).GetComponent<MeloMessage>();
            }
            return mel;
        }
    }

    /// <summary>
    /// Hooks the scene-loaded and board-message commands, then starts the toast drain timer; the
    /// timer subscription is tied to the FacadeMgr singleton so it stops when that object is
    /// destroyed.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        FacadeMgr.AddMessage(Commands.StartSceneLoaded, this, OnLoadSceneMgr);
        FacadeMgr.AddMessage(Commands.ShowMessageOnBoard, this, OnMessage);

        // Ticks every second on the main thread regardless of Time.timeScale, so toasts still
        // drain while the game is paused; each tick shows at most one normal and one top message,
        // so a burst of five messages takes five seconds to appear.
        Observable.Interval(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Subscribe(_ =>
        {
            if (messageQueue != null && showPopMessageFlag && messageQueue.Count != 0)
            {
                CreatePopMessage(messageQueue.Dequeue(), 1, DynamiCanvas);
            }
            if (topmessageQueue != null && showPopMessageFlag && topmessageQueue.Count != 0)
            {
                CreatePopMessage(topmessageQueue.Dequeue(), 1, TopCanvas);
            }
        }).AddTo(MonoSingleton<FacadeMgr>.Instance);
    }

    /// <summary>
    /// Gates the drain timer: while false, queued messages stay queued rather than being dropped.
    /// </summary>
    bool showPopMessageFlag = true;
  
    /// <summary>
    /// Builds one toast under the given transform and destroys it when its tween ends. With
    /// duration 1, as the drain timer passes, it lives 0.5 s fading in, 1 s rising, then 0.5 s
    /// fading out, 2 s in all, so consecutive toasts overlap.
    /// </summary>
    public void CreatePopMessage(string message, float duration, Transform cavans)
    {
        CanvasGroup canvas = ResourceMgr.CreateUIPrefab("PopMessageSystem/PopMessage", cavans).AddComponent<CanvasGroup>();

        // The toast must not swallow clicks meant for the UI underneath, so it neither takes input
        // nor blocks raycasts.
        canvas.interactable = false;
        canvas.blocksRaycasts = false;
        canvas.transform.FindChild<Text>("message").text = message;

        // SetUpdate(true) makes the sequence use unscaled time, matching the timer that spawns it.
        var sequence = DOTween.Sequence().SetUpdate(true);

        // Alpha is forced to 0 first so the joined half-second fade-in starts from fully
        // transparent.
        sequence.Append(canvas.DOFade(0, 0));
        sequence.Join(canvas.DOFade(1, 0.5f));
        sequence.Append(canvas.transform.DOLocalMoveY(canvas.transform.localPosition.y + 100, duration));
        sequence.Append(canvas.DOFade(0, 0.5f));
        sequence.OnComplete(() => UnityEngine.Object.Destroy(canvas.gameObject));
        sequence.PlayForward();
    }
    /// <summary>
    /// Board-message handler; expects at least one argument and ignores a null first argument,
    /// otherwise queues its string form as a normal toast.
    /// </summary>
    private void OnMessage(params object[] parms)
    {
        if (parms[0] != null)
        {
            ShowPopMessage(parms[0].ToString());
        }
    }
  
    void DisposeAll(params object[] parms)
    {
        Dispose();
    }
    /// <summary>
    /// On the start-scene-loaded command every disposable window is destroyed before the Loading
    /// window is opened, so the loading screen is never destroyed by that same cleanup.
    /// </summary>
    void OnLoadSceneMgr(params object[] parms)
    {
        Dispose();
        OpenUI(SystemType.Loading);
    }


  

    /// <summary>
    /// Returns how many registered MUISystem panels are active, not a flag; callers treat any
    /// non-zero value as open.
    /// </summary>
    public int HasSystemUIOpened()
    {
        int num = 0;
        foreach (var item in systemUIs)
        {
            if (item.gameObject.activeSelf)
            {
                num++;
            }
        }
        return num;
    }

    public bool isOptionalSystemOpened()
    {
        return GameOptions.Instance.isOptionsWindowShown;
    }
    /// <summary>
    /// Duplicate registrations are ignored, so each panel counts once in HasSystemUIOpened.
    /// </summary>
    public void RegisterSystemUI(MUISystem uisystem)
    {
        if (!systemUIs.Contains(uisystem))
        {
            systemUIs.Add(uisystem);
        }
    }
    public void RemoveSystemUI(MUISystem uisystem)
    {
        if (systemUIs.Contains(uisystem))
        {
            systemUIs.Remove(uisystem);
        }
    }


    public void PushUI(MUIBase ba)
    {
        this.stack.Push(ba);
    }

    /// <summary>
    /// Counts only live, active entries; the stack can hold destroyed or hidden windows, so this
    /// may be lower than stack.Count.
    /// </summary>
    public int GetStackCount()
    {
        var acitveStack = 0;
        foreach (var v in stack)
        {
            if (v && v.gameObject.activeSelf)
            {
                acitveStack++;
            }
        }
        return acitveStack;
    }

    /// <summary>
    /// Closes the top-most window that is still alive and active, after discarding stale entries
    /// above it. The tip-exit broadcast is sent only when the stack started empty or a window was
    /// actually closed; the two early returns skip it.
    /// </summary>
    public void PopUI()
    {
        #region 弹出非法UI
        if (stack.Count > 0)//弹出UI
        {
            while (true)
            {
                if (stack.Count == 0)
                {
                    break;
                }
                // Peek before Pop so a valid active window stays on the stack until the checks are
                // done; null or destroyed entries are dropped and the loop goes on.
                var item = stack.Peek();
                if (item == null)
                {
                    stack.Pop();
                    continue;
                }

                // An inactive window is removed; the following activeSelf check then fails for the
                // same item, so the loop inspects the next one.
                if (!item.gameObject.activeSelf)
                {
                    stack.Pop();
                }
                if (item.gameObject.activeSelf)
                {
                    break;
                }
            }
            if (stack.Count == 0)
            {
                return;
            }
            // The chosen window is popped before the HideBack/StaticWindow test, so such a window
            // leaves the stack without being closed.
            var ui = stack.Pop();

            if (ui.HideBack || ui.StaticWindow)
            {
                return;
            }
            ui.Close();
        }
        #endregion
        //关闭物件提示UGUI
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }

    #region UI

    Transform hudCanvas;
    /// <summary>
    /// This and the other canvas properties below create their prefab on first use and cache the
    /// transform; if the cached object is destroyed, Unity's null check makes the next access
    /// create a new one.
    /// </summary>
    public Transform HudCanvas
    {
        get
        {
            if (hudCanvas == null)
            {
                hudCanvas = ResourceMgr.CreateUIPrefab("HudCanvas", null).transform;
            }
            return hudCanvas;
        }
    }
    Transform canvas;
    /// <summary>
    /// Resolves the main canvas in a fixed order: an object named Canvas, then one tagged Canvas,
    /// then a newly created Canvas prefab, and only if that fails any Canvas component in the
    /// scene.
    /// </summary>
    public Transform Canvas
    {
        get
        {
            if (canvas == null)
            {
                #region 主画布
                if (canvas == null)
                {
                    GameObject c1 = GameObject.Find("Canvas");
                    if (c1 != null)
                    {
                        canvas = c1.transform;

                    }
                }
                if (canvas == null)
                {
                    GameObject c2 = GameObject.FindGameObjectWithTag("Canvas");
                    if (!c2)
                    {
                        canvas = null;
                    }
                    else
                    {
                        canvas = c2.transform;
                    }
                }
                if (canvas == null)
                {
                    canvas = ResourceMgr.CreateUIPrefab("Canvas", null).transform;
                }
                if (canvas == null)
                {
                    canvas = UnityEngine.Object.FindObjectOfType<Canvas>().transform;
                }
                #endregion
            }
            return canvas;
        }
    }
    Transform nameCanvas;
    public Transform NameCanvas
    {
        get
        {
            if (nameCanvas == null)
            {
                nameCanvas = ResourceMgr.CreateUIPrefab("ItemCanvas", null).transform;
            }
            return nameCanvas;
        }
    }

    Transform dialogCanvas;
    public Transform DialogCanvas
    {
        get
        {
            if (dialogCanvas == null)
            {
                dialogCanvas = ResourceMgr.CreateUIPrefab("DialogCanvas", null).transform;
            }
            return dialogCanvas;
        }
    }

    Transform guideCanvas;
    public Transform GUIDECanvas
    {
        get
        {
            if (guideCanvas == null)
            {
                guideCanvas = ResourceMgr.CreateUIPrefab("GUIDECanvas", null).transform;
            }
            return guideCanvas;
        }
    }

    Transform dynamiCanvas;
    public Transform DynamiCanvas
    {
        get
        {
            if (dynamiCanvas == null)
            {
                dynamiCanvas = ResourceMgr.CreateUIPrefab("DynamicCanvas", null).transform;
            }
            return dynamiCanvas;
        }
    }

    Transform highCanvas;
    public Transform HighCanvas
    {
        get
        {
            if (highCanvas == null)
            {
                highCanvas = ResourceMgr.CreateUIPrefab("HighCanvas", null).transform;
            }
            return highCanvas;
        }
    }

    Transform highestCanvas;
    public Transform HighestCanvas
    {
        get
        {
            if (highestCanvas == null)
            {
                highestCanvas = ResourceMgr.CreateUIPrefab("HighestCanvas", null).transform;
            }
            return highestCanvas;
        }
    }

    Transform topCanvas;
    public Transform TopCanvas
    {
        get
        {
            if (topCanvas == null)
            {
                topCanvas = ResourceMgr.CreateUIPrefab("TopCanvas", null).transform;
            }
            return topCanvas;
        }
    }
    Transform slashCanvas;
    /// <summary>
    /// Unlike the other canvases this one is never created; an object named SlashCanvas must
    /// already exist in the scene.
    /// </summary>
    public Transform SlashCanvas
    {
        get
        {
            if (slashCanvas == null)
            {
                slashCanvas = GameObject.Find("SlashCanvas").transform;
            }
            return slashCanvas;
        }
    }
    Transform propMenuCanvas;
    public Transform PropMenuCanvas
    {
        get
        {
            if (propMenuCanvas == null)
            {
                propMenuCanvas = ResourceMgr.CreateUIPrefab("PropMenuCanvas", null).transform;
            }
            return propMenuCanvas;
        }
    }
    Transform tipCanvas;
    public Transform TipCanvas
    {
        get
        {
            if (tipCanvas == null)
            {
                tipCanvas = ResourceMgr.CreateUIPrefab("TipCanvas", null).transform;
            }
            return tipCanvas;
        }
    }

    /// <summary>
    /// Registry of windows by SystemType, filled by AddUI; OpenUI, CloseUI, RefreshUI and GetUI
    /// only act on entries present here.
    /// </summary>
    Dictionary<SystemType, MUIBase> Uis = new Dictionary<SystemType, MUIBase>();


    /// <summary>
    /// Back stack consumed by PopUI and RecoveryBack; entries are pushed externally through PushUI
    /// and may be destroyed or hidden while still stacked.
    /// </summary>
    Stack<MUIBase> stack = new Stack<MUIBase>();

    /// <summary>
    /// Active MUISystem panels, maintained by MUISystem's Awake and OnDestroy.
    /// </summary>
    List<MUISystem> systemUIs = new List<MUISystem>();
    /// <summary>
    /// Registers a window under its UiName, replacing any earlier window with the same key.
    /// </summary>
    public void AddUI(MUIBase ba)
    {
        if (!Uis.ContainsKey(ba.UiName))
        {
            Uis.Add(ba.UiName, ba);
        }
        else
        {
            Uis[ba.UiName] = ba;
        }
    }

    /// <summary>
    /// If the window is registered it is reopened; otherwise its prefab name comes from SystemNames
    /// and it is instantiated under SlashCanvas for Slash or the main Canvas for everything else.
    /// The final lookup requires the new window to have called AddUI during creation or Open;
    /// otherwise the dictionary indexer throws.
    /// </summary>
    public MUIBase OpenUI(SystemType uitype, params object[] prams)
    {
        if (Uis.ContainsKey(uitype))
        {
            Uis[uitype].Open(prams);
        }
        else
        {
            Debug.Log(uitype);
            var name = SystemNames.GetSystem(uitype);

            GameObject go;
            if (uitype == SystemType.Slash)
            {
                go = ResourceMgr.CreateUIPrefab(name, SlashCanvas);
            }
            else
            {
                go = ResourceMgr.CreateUIPrefab(name, Canvas);
            }

            go.GetComponent<MUIBase>().Open(prams);
        }
        return Uis[uitype];
    }
    MUIBase canvasTopUI;
    /// <summary>
    /// The change broadcast is sent before the field is assigned and only when the value actually
    /// differs, so setting the same window twice notifies once.
    /// </summary>
    public MUIBase CavansTopUI { get => canvasTopUI; set {
            if (canvasTopUI != value) FacadeMgr.BoardMessage(Commands.CanvasTopUIChanged, this, value);
            canvasTopUI = value; } } 
    /// <summary>
    /// Same as the other OpenUI except a newly created window is parented to the given transform;
    /// an already registered window is reopened where it is, and the canvas argument is ignored.
    /// </summary>
    public MUIBase OpenUI(SystemType uitype, Transform canvas, params object[] prams)
    {
        if (Uis.ContainsKey(uitype))
        {
            Uis[uitype].Open(prams);
        }
        else
        {
            Debug.Log(uitype);
            var name = SystemNames.GetSystem(uitype);
            Debug.Log(name);
            ResourceMgr.CreateUIPrefab(name, canvas).GetComponent<MUIBase>().Open(prams);
        }
        return Uis[uitype];
    }


    /// <summary>
    /// Unregistered types are ignored, so closing a window that was never opened is a no-op.
    /// </summary>
    public void CloseUI(SystemType uitype, params object[] prams)
    {
        if (Uis.ContainsKey(uitype))
        {
            Uis[uitype].Close(prams);
        }
    }

    public void RefreshUI(SystemType uitype, params object[] prams)
    {
        if (Uis.ContainsKey(uitype))
        {
            Uis[uitype].Refresh(prams);
        }
    }

    /// <summary>
    /// Only unregisters; the window's GameObject is left alive. DisposeUI destroys and unregisters.
    /// </summary>
    public void RemoveUI(SystemType uitype)
    {
        if (Uis.ContainsKey(uitype))
        {
            Uis.Remove(uitype);
        }
    }
    /// <summary>
    /// Returns null both when nothing is registered and when the registered window is not a T.
    /// </summary>
    public T GetUI<T>(SystemType uiName) where T : MUIBase
    {
        if (Uis.ContainsKey(uiName))
        {
            return Uis[uiName] as T;
        }
        return default(T);
    }
    public MUIBase GetUI(SystemType uiName)
    {
        if (Uis.ContainsKey(uiName))
        {
            return Uis[uiName] as MUIBase;
        }
        return null;
    }

    #region  公共UI
    public MUIAlert alert;
    /// <summary>
    /// Only one alert exists at a time: any previous alert is destroyed and a fresh one is built on
    /// TopCanvas. An OpenType other than Long or TwoButton leaves the new alert instantiated but
    /// not opened. Note that content is passed before title to the open methods.
    /// </summary>
    public GameObject ShowAlert(OpenType type, Action one, Action two = null, string title = "", string content = "", string oneText = "", string twoText = "")
    {
        if (alert != null)
        {
            UnityEngine.Object.Destroy(alert.gameObject);
        }
        alert = ResourceMgr.CreateUIPrefab("Alerts/Alert", TopCanvas).GetComponent<MUIAlert>();
        switch (type)
        {
            case OpenType.Long:
                alert.OpenLong(one, content, title, oneText);
                break;
            case OpenType.TwoButton:
                alert.OpenTwoButton(one, two, content, title, oneText, twoText);
                break;
        }
        return alert.gameObject;
    }
    public GameObject ShowAlert(Action one, Action two = null, string title = "", string content = "", string oneText = "", string twoText = "")
    {
        if (alert != null)
        {
            UnityEngine.Object.Destroy(alert.gameObject);
        }
        alert = ResourceMgr.CreateUIPrefab("Alerts/Alert", TopCanvas).GetComponent<MUIAlert>();
        alert.OpenTwoButton(one, two, content, title, oneText, twoText);
        return alert.gameObject;
    }

    Queue<string> topmessageQueue;
    /// <summary>
    /// Empty or null messages are dropped; the queue is created on first use and drained onto
    /// TopCanvas by the Initialize timer.
    /// </summary>
    public void  ShowPopMessageTop(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
       if(topmessageQueue == null)
        {
            topmessageQueue = new Queue<string>();
        }
        topmessageQueue.Enqueue(message);
    }

    Queue<string> messageQueue;
    /// <summary>
    /// Same as ShowPopMessageTop but drained onto DynamiCanvas.
    /// </summary>
    public void ShowPopMessage(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        if (messageQueue == null)
        {
            messageQueue = new Queue<string>();
        }
        messageQueue.Enqueue(message);
    }

    /// <summary>
    /// A null talk opens nothing; otherwise the Talk window is opened and, if it is a TalkSystem,
    /// the line is added to it.
    /// </summary>
    public static void ShowTalkSystem(string talk, string name, Sprite icon)
    {
        TalkSystem talksyste = null;
        if (talk != null)
        {
            talksyste = FacadeMgr.uiMgr.OpenUI(SystemType.Talk) as TalkSystem;
        }
        if (talksyste != null)
        {
            talksyste.CreateTalk(talk, name, icon);
        }
    }

    /// <summary>
    /// Keys are collected first and removed after the loop because removing from a Dictionary while
    /// enumerating it throws. Windows marked NoDispose stay both alive and registered.
    /// </summary>
    public void DestroyAllUI()
    {
        List<SystemType> systemTypes = new List<SystemType>();
        foreach (var item in Uis)
        {
            if (item.Value.NoDispose == false)
            {
                systemTypes.Add(item.Key);
                UnityEngine.Object.Destroy(item.Value.gameObject);
            }
        }

        for (int i = 0; i < systemTypes.Count; i++)
        {
            Uis.Remove(systemTypes[i]);
        }
    }

    /// <summary>
    /// Animator trigger hash computed once and reused by the second ShowTaskAlert.
    /// </summary>
    static readonly int Reverse = Animator.StringToHash("Reverse");
    /// <summary>
    /// Shows a floating pooled text above a character that tracks the character's screen position
    /// while it drifts, then fades and returns to the pool. With randDir the text moves 80 units in
    /// a random direction inside a circle, otherwise 80 straight up.
    /// </summary>
    public static void ShowHeadStateTip(string tip, float duration, Transform from, CharacterData data, bool isEnemy = false, float scaler = 1, bool randDir = true)
    {
        PoolManager.ObjectPool pool = PoolManager.CreateObjectByPool(isEnemy ? ("GUIs/BossHeadTip") : "GUIs/HeadTip", FacadeMgr.uiMgr.DynamiCanvas);
        var headtip = pool.GetObject();
        // Moves the tip to the last sibling so it draws over the other dynamic UI; with an empty
        // canvas childCount - 1 is -1, which is clamped to 0.
        var sibindex =FacadeMgr.uiMgr.DynamiCanvas.childCount - 1;
        if (sibindex <= 0)
        {
            sibindex = 0;
        }
        headtip.transform.SetSiblingIndex(sibindex);
        // A zero showPos means no offset was configured, so the tip anchors 2 units above the
        // character's origin.
        Vector3 localpos = data.showPos == Vector3.zero ? Vector3.up * 2 : data.showPos;
        var pos = RectTransformUtility.WorldToScreenPoint(Camera.main, from.TransformPoint(localpos));
        headtip.transform.position = pos;

        var Text = headtip.transform.Find("text");
        Text.transform.localPosition = Vector3.zero;
        var te = Text.GetComponent<TMPro.TextMeshProUGUI>();
        te.text = tip;
        // Resets alpha to 1 instantly because a pooled object comes back from its previous use
        // faded to 0.
        te.DOFade(1, 0);
        var mov = randDir ? UnityEngine.Random.insideUnitCircle * 80 : Vector2.up * 80;
        // Re-projecting on every update keeps the tip over a moving character while the text
        // itself drifts locally.
        Text.transform.DOLocalMove(mov, duration).OnUpdate(() =>
        {
            var npos = RectTransformUtility.WorldToScreenPoint(Camera.main, from.TransformPoint(localpos));
            headtip.transform.position = npos;
        }).OnComplete(() =>
        {
            te.DOFade(0, 0.2f).OnComplete(() =>
            {
                pool.ReleaseObject(headtip);
            });

        });
        Text.transform.localScale = Vector3.one * scaler;
        // Punch strength scales with scaler twice: scaler 1 gives scale 1 and punch 0.5, scaler 2
        // gives scale 2 and punch 2, over half the duration.
        Text.transform.DOPunchScale(Text.transform.localScale * (0.5f * scaler), duration / 2, 10, 0.5f);
    }

    /// <summary>
    /// The stack is cleared before the windows are destroyed so PopUI cannot later reach entries
    /// from this cleanup.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        stack.Clear();
        DestroyAllUI();
    }

    public void DisposeUI(SystemType type)
    {
        if (Uis.ContainsKey(type))
        {
            UnityEngine.Object.Destroy(Uis[type].gameObject);
            RemoveUI(type);
        }
    }

    public void OpenRuneSystem()
    {
        OpenUI(SystemType.RuneTips);
    }

    public bool MCSMove;
    public bool isLoadingOtherScene;
    /// <summary>
    /// Does nothing; RecoveryBack pops the stack top regardless of which window is passed in.
    /// </summary>
    public void HideBack(MUIBase currentUI)
    {
    }
    public void RecoveryBack(MUIBase currentUI)
    {
        if (stack.Count > 0)
        {
            stack.Pop();
        }
    }

    /// <summary>
    /// Opens Slash on TopCanvas first so it exists and is registered, then closes it; CloseUI
    /// ignores unregistered types, and TopCanvas is forwarded to Close as a parameter. The end
    /// state is hidden.
    /// </summary>
    public void HideBlack()
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.Slash, TopCanvas);
        FacadeMgr.uiMgr.CloseUI(SystemType.Slash, TopCanvas);
    }

    /// <summary>
    /// Close then open, so the end state is the Slash window shown, created on TopCanvas if it was
    /// not registered yet.
    /// </summary>
    public void ShowBlack()
    {
        FacadeMgr.uiMgr.CloseUI(SystemType.Slash, TopCanvas);
        FacadeMgr.uiMgr.OpenUI(SystemType.Slash, TopCanvas);
    }

    /// <summary>
    /// content, screenPos and data are forwarded to the tip's Open in that order; a new tip is
    /// created under TipCanvas.
    /// </summary>
    public void ShowContentTip(string content, Vector2 screenPos, object data = null)
    {
        OpenUI(SystemType.ContentTip, TipCanvas, content, screenPos, data);
    }

    public void CloseContentTip()
    {
        CloseUI(SystemType.ContentTip);
    }

    public void ShowHighestContentTip(string content, Vector2 screenPos, object data = null)
    {
        OpenUI(SystemType.HighestContentTip, HighestCanvas, content, screenPos, data);
    }

    public void CloseHighestContentTip()
    {
        CloseUI(SystemType.HighestContentTip);
    }
    GameObject dropDownSystem;
    Button[] btns;
    /// <summary>
    /// Reuses one drop-down object and a button array that grows to the largest callback count and
    /// never shrinks. Buttons beyond the current count are hidden with their listeners cleared;
    /// texts must have at least as many entries as callback.
    /// </summary>
    public GameObject ShowDropDown(Action<GameObject>[] callback, string[] texts, Vector2 pos)
    {
        if (dropDownSystem == null)
        {
            dropDownSystem = ResourceMgr.CreateUIPrefab("DropDownSystem/DropDownSystem", DynamiCanvas);
        }
        else
        {
            dropDownSystem.SetActive(true);
        }
        Transform layout = dropDownSystem.transform.Find("layout");
        layout.transform.position = pos;
        for (int i = 0; i < callback.Length; i++)
        {
            // The callback is copied into a local because a lambda capturing the for variable i
            // would see its final value at click time.
            Action<GameObject> call = callback[i];
            if (btns == null || btns.Length < callback.Length)
            {
                Array.Resize(ref btns, callback.Length);
            }
            if (btns[i] == null)
            {
                btns[i] = ResourceMgr.CreateUIPrefab("DropDownSystem/DropDownItem", layout).GetComponent<Button>();
            }

            btns[i].gameObject.SetActive(true);
            btns[i].GetComponentInChildren<Text>().text = texts[i];
            btns[i].onClick.RemoveAllListeners();
            btns[i].onClick.AddListener(() =>
            {
                call(dropDownSystem);
            });
        }
        for (int i = callback.Length; btns != null && i < btns.Length; i++)
        {
            if (btns[i] != null)
            {
                btns[i].onClick.RemoveAllListeners();
                btns[i].gameObject.SetActive(false);
            }
        }
        return dropDownSystem;
    }

    /// <summary>
    /// Builds a task banner that fades in over 0.3 s while rising 540 units over 2 s, holds for
    /// duration seconds, then rises 100 more over 2 s while fading out in the first 0.3 s, and is
    /// destroyed; duration 1 gives 5 s. If a callback is given, a Button is added so the caller can
    /// wire clicks.
    /// </summary>
    public GameObject ShowTaskAlert(string title, string message, int duration = 1, Action<Button> callback = null)
    {
        var taskAlert = ResourceMgr.CreateUIPrefab("TaskSystem/NewEventMessage", DynamiCanvas);
        taskAlert.transform.FindChild<Text>("content").text = message;
        taskAlert.transform.FindChild<Text>("title").text = title;
        var go = taskAlert.GetComponent<CanvasGroup>();
        go.alpha = 0;
        var rect = taskAlert.transform as RectTransform;
        var seq = DOTween.Sequence().Append(go.DOFade(1, 0.3f));
        seq.Join(rect.DOBlendableLocalMoveBy(new Vector3(0, 540, 0), 2f));

        seq.AppendInterval(duration);
        seq.Append(rect.DOBlendableLocalMoveBy(new Vector3(0, 100, 0), 2f));

        seq.Join(go.DOFade(0, 0.3f));
        seq.OnComplete(() =>
            {

                UnityEngine.Object.Destroy(taskAlert);
            });
        seq.Play();
        if(callback!=null)
        {
            var btn = taskAlert.AddComponent<Button>();
            callback(btn);
        }
        return taskAlert;
    }

    public GameObject ShowTaskAlert(string title, string message, string newmessage, float durationchange, Action<Text> ontextDo = null)
    {
        var taskAlert = ResourceMgr.CreateUIPrefab("TaskSystem/EventMessage", DynamiCanvas);
        var text = taskAlert.transform.FindChild<Text>("content");
        text.text = message;
        taskAlert.transform.FindChild<Text>("Text").text = title;

        // After durationchange + 1 seconds the Reverse trigger plays and the banner is destroyed 4
        // s later; AddTo cancels the timer if the banner is destroyed first.
        Observable.Timer(TimeSpan.FromSeconds(durationchange + 1)).Subscribe(x =>
        {
            taskAlert.GetComponent<Animator>().SetTrigger(Reverse);
            UnityEngine.Object.Destroy(taskAlert, 4);
        }).AddTo(taskAlert);
        if (ontextDo != null)
        {
            ontextDo(text);
        }
        return taskAlert;

    }
    /// <summary>
    /// Adds an EventListener that shows a content tip at the pointer's screen position on enter and
    /// closes it on exit.
    /// </summary>
    public EventListener AddEventLinsterByEnterAndExit(GameObject game, string descrption)
    {
        var eve = game.AddComponent<EventListener>();
        eve.onEnter = (eveData) => {
            FacadeMgr.uiMgr.ShowContentTip(descrption, eveData.position);
        };
        eve.onExit = (eveData) => {
            FacadeMgr.uiMgr.CloseContentTip();
        };
        return eve;
    }

    /// <summary>
    /// Shows a speech bubble on DialogCanvas that follows the target's Head child; if none exists,
    /// a Head is created 2 units above the target and stays there. The bubble scales in over
    /// durationAppear, holds 3 s, shrinks over 0.5 s and is destroyed, 4 s in total with the
    /// default.
    /// </summary>
    public GameObject ShowDialog(Transform transform, string message, float durationAppear = 0.5f)
    {
        var Dialog = ResourceMgr.CreateUIPrefab("DialogSystem/Dialog", FacadeMgr.uiMgr.DialogCanvas);
        var head = (Transform)null;
        if (head == null)
        {
            head = Utility.FindChild<Transform>(transform, "Head");
        }
        if (head == null)
        {
            head = new GameObject("Head").transform;
            head.SetParent(transform);
            head.localPosition = Vector3.up * 2;
        }
        Dialog.AddComponent<UIFollow>().SetTarget(head);
        Dialog.transform.FindChild<Text>("Message").text = message;

        Dialog.transform.localScale = Vector3.zero;
        var seq = DOTween.Sequence();
        seq.Append(Dialog.transform.DOScale(1, durationAppear));
        seq.AppendInterval(3);
        seq.Append(Dialog.transform.DOScale(0, 0.5f));
        seq.AppendCallback(() =>
        {
            UnityEngine.Object.Destroy(Dialog);
        });
        seq.Play();
        return Dialog;
    }

    /// <summary>
    /// Opens the pick-card window in drop-group, direct-show mode; the argument order is what that
    /// window's Open reads.
    /// </summary>
    public void ShowPickProp(string pickGroupName, string subname, int shownum, int pickNum)
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.PickPropCardSystem, PickPropUseConfig.UseDropGroup, PickPropType.DirShow, pickGroupName, shownum, subname, pickNum);
    }

    /// <summary>
    /// Sets every Text under the FinishOK prefab to the same message and color; the object destroys
    /// itself after 10 s.
    /// </summary>
    public GameObject ShowFinishOk(string message, Color color)
    {
        GameObject go = ResourceMgr.CreateUIPrefab("FinishOK", FacadeMgr.uiMgr.Canvas);
        foreach (var item in go.GetComponentsInChildren<Text>())
        {
            item.text = message;
            item.color = color;
        }
        UnityEngine.Object.Destroy(go, 10);
        return go;
    }
    #endregion

    #endregion

}

/// <summary>
/// Any GameObject carrying this component is counted by HasSystemUIOpened while active; it
/// registers in Awake and unregisters when destroyed.
/// </summary>
public class MUISystem : MonoBehaviour
{
    private void Awake()
    {
        FacadeMgr.uiMgr.RegisterSystemUI(this);
    }
    private void OnDestroy()
    {
        FacadeMgr.uiMgr.RemoveSystemUI(this);
    }
}
