/*
 * Runs a dialog or guide box. Open takes a ShowDialogSystem, sets the speaker, the background fade
 * and blocking, then types the message with a DOTween text tween. The first click on the
 * background finishes the typing, and the next one either closes the box or sends "Next" to the
 * guide FSM, depending on clickClose, dirClickNext and noNextEvent. Holding the changeTarget key
 * repeats that click every duration seconds and shortens the typing.
 */
using DG.Tweening;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

public class DialogSystem : MUIBase
{
    public Image Bg;
    public Text message;
    public Text charname;
    public Image view;
    public AudioSource au;
    public CanvasGroup cg;

    public Button next;
    public Transform createRoot;
    public GameObject showRoot;
    public bool noNextEvent;
    private float canclose = 1f;
    public enum ShowMode
    {
        GUIDE,
        DIALOG
    }
    public ShowMode showMode;
    public Animator ani;
    public CanvasGroup block;
    /// <summary>
    /// Interval in seconds between automatic skips while the changeTarget key is held.
    /// </summary>
    public float duration = 0.7f;
    private float acc;
    EventListener EventListener;
    private Tween closeTween;
    private bool showingMessage = true;
    public Button nextBtn;
    private ShowDialogSystem tempData;
    private FsmInt AudioInt;
    private Tweener messageTween;
    private bool isTab;
    public float skipTime;

    public override void OnAwake()
    {
        base.OnAwake();
        EventListener = EventListener.Get(Bg.gameObject);
        // Background clicks drive the dialog, and Skip also invokes this handler with a
        // synthesized event.
        EventListener.onClick = eve =>
        {
            Next(eve);
        };
        nextBtn.onClick.AddListener(() =>
        {
            if (FacadeMgr.guideFsm != null)
            {
                FacadeMgr.guideFsm.SendEvent("Next");
            }
        });
        
    }

    void Next(PointerEventData eve)
    {
        // Right-clicks are ignored.
        if (eve.button == PointerEventData.InputButton.Right)
        {
            return;
        }

        NextBtnEvent();
    }

    void NextBtnEvent()
    {
        // A click during typing only finishes the text, so another click is needed to advance.
        if (messageTween != null)
        {
            messageTween.Complete();
            messageTween = null;
            return;
        }
        //判断是否是最后一段话
        if (tempData.clickClose)
        {
            // Acts only once typing is done; it closes the box unless dirClickNext asks to advance
            // the guide instead.
            if (!showingMessage)
            {
                if (tempData.dirClickNext)
                {
                    MoveNextEvent();
                    acc = 0;
                }
                else
                {
                    Close();
                }

                showingMessage = true;
            }
        }
        else
        {
            if (!showingMessage)
            {
                // With noNextEvent set, the click does nothing once the text is shown.
                if (noNextEvent)
                {
                    return;
                }
                Debug.Log(Localization.Get(90561));
                MoveNextEvent();
            }
            else if (showingMessage)
            {
                messageTween.Complete();
                showingMessage = false;
            }
        }
    }

    private static void MoveNextEvent()
    {
        if (FacadeMgr.guideFsm != null)
        {
            FacadeMgr.guideFsm.SendEvent("Next");
        }
    }

    public override void Open(params object[] parms)
    {
        closeTween?.Kill(false);
        base.Open(parms);
        tempData = parms[0] as ShowDialogSystem;
        // A requested fade of exactly 1 is changed to 0.8.
        if (tempData.BgFade == 1)
        {
            tempData.BgFade = 0.8f;
        }
        message.text = "";
        au.Stop();
        acc = 0;
        // A charId of 0 or less means the player character.
        var ch = tempData.charId <= 0 ? FacadeMgr.gameData.GetPlayerData() : CharacterData.GetCharacter(tempData.charId);
        if (tempData.hideView)
        {
            charname.text = "";
            view.gameObject.SetActive(false);
        }
        else
        {
            charname.text = ch.Name;
            view.sprite = ch.GetFaceView();
            view.gameObject.SetActive(true);
        }

        // Runs after the view setup, so "???" replaces the name even when hideView cleared it.
        if (tempData.hideName)
        {
            charname.text = "???";
        }

        if (tempData.changeBgDir)
        {
            CanvasGroup c = Bg.GetComponent<CanvasGroup>();
            c.DOFade(tempData.BgFade, tempData.duration).SetUpdate(true);
            c.blocksRaycasts = tempData.block;
        }

        // A nearly hidden box fades in over one second before typing starts; otherwise typing
        // starts at once.
        if (cg.alpha <= 0.1)
        {
            cg.DOFade(1, 1f).OnComplete(() =>
            {
                ShowMessage(tempData);
            });
        }
        else
        {
            ShowMessage(tempData);
        }

        noNextEvent = tempData.noNextEvent;
    }


    void ShowMessage(ShowDialogSystem data)
    {
        string msg = Localization.Get(data.messageId.Value);
        // In debug mode the raw message text replaces the localized one.
        if (MonoSingleton<FacadeMgr>.Instance.Debug)
        {
            msg = data.message;
        }
        if (messageTween != null)
        {
            messageTween.Complete();
        }

        message.text = "";
        
        showingMessage = true;
        var str = msg;

        // Typing time in seconds is the length divided by 20, or by 40 for Japanese, rounded up
        // and clamped to 1–3.7; for example, 50 characters take 3 s, and 100 characters would take
        // 5 s and are clamped to 3.7.
        float duration = Mathf.Ceil(str.Length / 20f);
        if (MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage == Language.cn)
        {
            duration = Mathf.Ceil(str.Length / 20f);
        }
        else if(MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage == Language.jp)
        {
            duration = Mathf.Ceil(str.Length / 40f);
        }
        float d = Mathf.Clamp(Mathf.Max(1, duration), 1f, 3.7f);
        
        // While the skip key is held, every message types in 0.7 s.
        if (isTab)
        {
            d = 0.7f;
        }

        // SetUpdate(true) lets the typing run independently of Time.timeScale.
        messageTween = message.DOText(str, d).SetUpdate(true).OnComplete(() =>
        {
            showingMessage = false;
            messageTween = null;
        });
       
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
    }


    public override void OnUpdate()
    {
        base.OnUpdate();
        if (Input.GetKey(FacadeMgr.inputMgr.changeTarget))
        {
            if (skipTime >= duration)
            {
                Skip();
                isTab = true;
                skipTime = 0;
            }
        }
        else
        {
            isTab = false;
        }
        skipTime += Time.deltaTime;
    }

    private void Skip()
    {
        // Skips only dialogs with clickClose, and only while block is interactable; the new
        // event's button defaults to Left, so Next does not reject it.
        if (block.interactable && tempData != null)
        {
            if (tempData.clickClose)
            {
                PointerEventData eve = new PointerEventData(EventSystem.current);
                EventListener?.onClick(eve);
            }
        }
    }
}
