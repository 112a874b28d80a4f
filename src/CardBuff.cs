/*
 * Shows a fanned stack of UI cards, one for each prop in game data whose config has isUseInMap
 * set, parented under the child transform "CP". The stack is rebuilt whenever a ChangePropInfo
 * message arrives while this object is active. FrameCard clears the previous cards with
 * Utility.ResetCache and hands the filtered props to Utility.Instance.CreateFrameDo. Its callback
 * spawns a PropCard prefab, fills the icon, name and count, wires hover tips and click-to-use, and
 * tweens the card into a fan slot chosen by a running index. aaa lays out cardAmount blank cards
 * with the same fan arithmetic.
 */
using BehaviorDesigner.Runtime.Tactical.Unity;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//卡牌正位示意
public class CardBuff : MonoBehaviour
{
    private Transform root;

    private List<GameObject> cards = new List<GameObject>();

    private Coroutine coroutine;

    /// <summary>
    /// x is the vertical offset added for each completed row of showamount cards, and y is the
    /// rotation in degrees for each position within a row.
    /// </summary>
    public float x = 80;
    public float y = -15;
    /// <summary>
    /// Used as both divisor and modulus of the card index, so it must not be zero.
    /// </summary>
    public int showamount = 5;
    public int cardAmount;
    // Start is called before the first frame update
    void Start()
    {
        root = Utility.FindChild<Transform>(transform, "CP");
        FrameCard();
        // The message is registered after the first build, and OnDestroy removes it.
        FacadeMgr.AddMessage(Commands.ChangePropInfo, this, ChangePropInfo);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.ChangePropInfo, this);
    }

    private void ChangePropInfo(params object[] parms)
    {
        if (gameObject == null)
        {
            return;
        }
        if (gameObject.activeSelf)
        {
            FrameCard();
        }
    }

    [ContextMenu("ABC")]
    public void FrameCard()
    {
        string m = FacadeMgr.gameData.currentMapRootName.Value;
        // Only props whose config is marked usable on the map are kept, collected into a new
        // dictionary keyed like the source.
        Dictionary<long, EquipData> props= FacadeMgr.gameData.props.Where(x=>x.Value.GetProp().isUseInMap).ToDictionary(x=>x.Key,x=>x.Value);

        if (coroutine != null)
            StopCoroutine(coroutine);

        Utility.ResetCache(cards);
        int index = 0;


        Utility.Instance.CreateFrameDo(props, (k,v) =>
        {
            // Entries with no prop id return before index is incremented, so skipped props leave
            // no gap in the fan.
            if (string.IsNullOrEmpty(v.propId))
            {
                return;
            }
            GameObject _daotu = ResourceMgr.CreateUIPrefab("BuffCards/PropCard", root);
            PropConfig pc = v.GetProp();

            Utility.FindChild<Image>(_daotu.transform, "Prop").sprite = pc.Icon;
            Utility.FindChild<Text>(_daotu.transform, "name").text = pc.ShowName;

            Utility.FindChild<Text>(_daotu.transform, "amount").text = v.num.ToString();


            EventListener listener = EventListener.Get(_daotu);

            _daotu.name = v.propId.ToString();

            // The Tips prefab is created lazily on the first hover when no PropTips instance
            // exists, and then the prop config and pointer position are broadcast.
            listener.onEnter = eve =>
            {
                if (PropTips.Instance == null)
                {
                    ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);

                }
                FacadeMgr.BoardMessage(Commands.TipObjEnter, this, pc, eve.position);
            };
            listener.onExit = eve=>
            {
                FacadeMgr.uiMgr.CloseContentTip();
                FacadeMgr.BoardMessage(Commands.TipObjExit, this);
            };
            
            listener.onClick = eve =>
            {
                FacadeMgr.gameData.UsePropCard(v);
            };
            
            // Moving each new card to first sibling draws it behind the cards created before it.
            _daotu.transform.SetAsFirstSibling();

            // With showamount 5, x 80 and y -15, index 7 falls in row 1 at position 2. The card
            // moves up by 80 from where it spawned and rotates to -30 degrees.
            long amount = index % showamount;

            _daotu.transform.DOBlendableLocalMoveBy(new Vector3(0, (index / showamount) * this.x, 0), 0.2f);
            _daotu.transform.DOLocalRotate(new Vector3(0, 0, y * amount), 0.2f);





            cards.Add(_daotu);

            index++;
        });

    }

    [ContextMenu("sss")]
    public void aaa()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);

        Utility.ResetCache(cards);

        // The loop counter plays the role of index, so card i lands in the same slot FrameCard
        // would give it.
        for (int i = 0; i < cardAmount; i++)
        {
            GameObject _daotu = ResourceMgr.CreateUIPrefab("BuffCards/PropCard", root);
            _daotu.transform.SetAsFirstSibling();

            long amount = i % showamount;

            _daotu.transform.DOBlendableLocalMoveBy(new Vector3(0, (i / showamount) * x, 0), 0.2f);
            _daotu.transform.DOLocalRotate(new Vector3(0, 0, y * amount), 0.2f);







            cards.Add(_daotu);
        }
    }
}
