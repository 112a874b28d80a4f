/*
 * Shows one monster card: SetView fills the face, name, count, job icon and level from a
 * CharacterData and stores an anchor transform. The pointer handlers then raise the card 250 units
 * above that anchor on hover and tween it back on exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MonsterCard : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public int id;
    MonsterData _monsterData;
    CharacterData characterData;
    public Image bg;
    public Image faceView;
    public Text cardName;
    private CanvasGroup cg;
    public Image job;
    public Text Lv;
    public Transform followPos;
    public Text amountText;
    /// <summary>
    /// Looks up the CanvasGroup only while it is unset and fades it to full opacity over one
    /// second, so a CanvasGroup must sit on the same object.
    /// </summary>
    private void Awake()
    {
        if (!cg)
        {
            cg = gameObject.GetComponent<CanvasGroup>();
            cg.blocksRaycasts = false;
            cg.DOFade(1,1);
        }

      
      
    }
    /// <summary>
    /// followPos is the resting point both pointer handlers tween against, so SetView must run
    /// before any hover. An amount of 3 shows as "X3". The job icon shows only when SpeicalJob is
    /// 0, using the SR sprite for bosses and N for others.
    /// </summary>
    public void SetView(CharacterData monsterData,Transform followPos,int amount=1)
    {
        this.followPos = followPos;
        characterData = monsterData;
        faceView.gameObject.SetActive(true);
        faceView.sprite = characterData.GetFaceView();
        amountText.text = "X" + amount;
        cardName.text = characterData.Name;
        job.gameObject.SetActive(characterData.SpeicalJob==0);
        if (monsterData.battleInfo.isBoss)
        {
            job.sprite = ResourceMgr.Load<Sprite>("Sprites/Icons/jobs/SR");
        }
        else
        {
            job.sprite = ResourceMgr.Load<Sprite>("Sprites/Icons/jobs/N");
        }
        Lv.text = characterData.ShowLevel.ToString();
    }


    public void DoAnimation()
    {
        this.transform.DOShakePosition(5, 1, 10, 90);
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // Only Y is tweened, so hovering mid-flight keeps the current X, while exit returns to the
        // anchor's full position.
        transform.DOMoveY(followPos.position.y+250,0.5f); 
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        transform.DOMove(followPos.position, 0.5f);
    }
}
