/*
 * Narrates an intro by typing localized lines one after another, each with a message sound and an
 * optional effect clip, then loads moveScene. showIndex selects which script of lines is played. A
 * skip button appears after 2 seconds and jumps straight to the same exit as the end of the
 * script.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartMessage : MonoBehaviour
{
    public Text des;
    public Button skip;
    public string mapName;
    public string moveScene;
    public int showIndex;
    public class PlaySound
    {
        public string message;
        public string playSound;
        public PlaySound(string message, string playSound)
        {
            this.message = message;
            this.playSound = playSound;
        }
    }
    /// <summary>
    /// Starts empty, so a showIndex other than 0 or 1 plays no lines and exits after the 1 second
    /// wait.
    /// </summary>
    List<PlaySound> messages = new List<PlaySound>();

    void Start()
    {
        if (showIndex == 0)
        {
            messages = new List<PlaySound>()
      {

      new PlaySound(Localization.Get(436),
      "Audios/Preisent/Magic_Game_Protection_Ward_Buff1"),
      new PlaySound(Localization.Get(437),
      null),
      new PlaySound(Localization.Get(438),
      null),
      new PlaySound(Localization.Get(439),
      null),
      new PlaySound(Localization.Get(440),
      "Audios/Animal/Sounds/Arrow AoE"),
      new PlaySound(Localization.Get(441),
      null),
      new PlaySound(Localization.Get(442),
      null),
      new PlaySound(Localization.Get(443),
      null),
      };

        }
        else if (showIndex == 1)
        {
            messages = new List<PlaySound>()
      {
      new PlaySound(Localization.Get(445),
      null),
      new PlaySound(Localization.Get(446),
      null),
      new PlaySound(Localization.Get(448),
     null),
      new PlaySound(Localization.Get(449),
     null),
     new PlaySound(Localization.Get(450),
     "Audios/HeavySword/PC_Blader_Skill08_ST_01"),
      new PlaySound(Localization.Get(451),
     "Audios/Dragon/Mount_Dragon_Voice_Idle_2_04"),
      };


        }

        // The coroutine and the skip button share MoveToMain as their exit.
        StartCoroutine(StartGameMessage());
        Utility.Instance.WaitForSecond(2, () =>
        {
            skip.gameObject.SetActive(true);
        });
        skip.onClick.AddListener(MoveToMain);
    }
    IEnumerator StartGameMessage()
    {
        // Yielding on each StartEvent makes the next line wait until the previous sequence,
        // including its hold time, has finished.
        foreach (var item in messages)
        {
            yield return StartEvent(item);
        }
        yield return new WaitForSeconds(1.0f);
        MoveToMain();

    }
    IEnumerator StartEvent(PlaySound message)
    {
        Sequence se = DG.Tweening.DOTween.Sequence();
        // A zero-duration DOText to an empty string clears the previous line, so the new line
        // types in from nothing.
        se.Append(des.DOText("", 0));
        se.AppendCallback(() =>
                SoundManager.Create2DAudio("MessageSound"));

        // Entries whose playSound is null or empty get only the shared message sound and no effect
        // clip.
        if (!string.IsNullOrEmpty(message.playSound))
            se.AppendCallback(() =>
            SoundManager.PlayEffect(ResourceMgr.Load<AudioClip>(message.playSound)));

        // The whole line is typed over 1 second, and rich text tags are honoured.
        se.Append(des.DOText(message.message, 1, true));
        // Hold time is the line length divided by 18 and clamped to 1–4 seconds, e.g. 36
        // characters hold 2 seconds and 100 characters (5.6) hold 4.
        se.AppendInterval(Mathf.Clamp(message.message.Length / 18f, 1f, 4f));
        yield return se.WaitForCompletion();
    }
    /// <summary>
    /// Calls RecoveryStimaPercoent and stores mapName as the current map root before loading
    /// moveScene.
    /// </summary>
    public void MoveToMain()
    {
        FacadeMgr.gameData.RecoveryStimaPercoent();

        FacadeMgr.gameData.currentMapRootName.Value = mapName;
        FacadeMgr.sceneMgr.LoadSceneAsync(moveScene);
    }
}
