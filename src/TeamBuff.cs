/*
 * Shows a fan of BuffCard prefabs for the current map's Moon-type hallows under the child
 * transform "CP". It reads the saved hallows first and falls back to the map config's Moon nodes
 * when none are saved. The fan is rebuilt on HallowChanged and ACtiveMCSOtherPlugins messages.
 * Each card shows its prop icon and raises or clears a tip on hover. Test spawns cardAmount blank
 * cards at 0.1-second intervals for layout checks.
 */
using BehaviorDesigner.Runtime.Tactical.Unity;
using DG.Tweening;
using System.Linq;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

//队伍正位
public class TeamBuff : MonoBehaviour
{
    private Transform root;
    private List<GameObject> cards = new List<GameObject>();

    private Coroutine coroutine;

    public int cardAmount;
    void Start()
    {
        root = Utility.FindChild<Transform>(transform, "CP");
        FrameCard();
        // Both handlers are registered after the first build, and OnDestroy removes both.
        FacadeMgr.AddMessage(Commands.HallowChanged, this, OnChangeHallows);
        FacadeMgr.AddMessage(Commands.ACtiveMCSOtherPlugins,this,OnUpdate);


    }

    private void OnUpdate(params object[] parms)
    {
        FrameCard();

    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.HallowChanged,this);
        FacadeMgr.RemoveMessage(Commands.ACtiveMCSOtherPlugins,this);
    }

    private void OnChangeHallows(params object[] parms)
    {
        FrameCard();
    }

    [ContextMenu("Test")]
    public void Test()
    {
        Utility.FrequenceFrameDoStatic(0.1f,cardAmount,this,(index) =>
        {
            GameObject _daotu = ResourceMgr.CreateUIPrefab("BuffCards/BuffCard", root);
            _daotu.transform.SetAsFirstSibling();

            // Test uses rows of 7 for position but cycles rotation every 5. For example, index 8
            // moves up 60 and rotates to 30 degrees.
            long amount = index % 5;

            _daotu.transform.DOBlendableLocalMoveBy(new Vector3(0, (index / 7) * 60, 0), 0.2f);
            _daotu.transform.DOLocalRotate(new Vector3(0, 0, 10 * amount), 0.2f);


        }).AddTo(this);



    }

    [ContextMenu("ABC")]
    public void FrameCard()
    {
        string m = FacadeMgr.gameData.currentMapRootName.Value;
        Dictionary<HallowDepthNodeInfo, HallowDepthConfig> configs = FacadeMgr.gameData.GetMapHallowsSave(m, CardEventType.Moon);

        if (configs.Count == 0)
        {
            // The fallback keeps only map config nodes whose eventType is Moon.
            configs = ConfigInfo.GetMapConfig(m).HallowDepthNodeInfos?.Where(x => x.Key.eventType == CardEventType.Moon).ToDictionary(k => k.Key, v => v.Value);
        }



        if (coroutine != null)
            StopCoroutine(coroutine);

        Utility.ResetCache(cards);
        int index = 0;
        Utility.Instance.CreateFrameDo(configs, (k, v) =>
        {
            // Entries without a hallow id return before index is incremented, so the fan stays
            // contiguous.
            if (string.IsNullOrEmpty(v.hallowId))
            {
                return;
            };
            GameObject _daotu = ResourceMgr.CreateUIPrefab("BuffCards/BuffCard", root);
            PropConfig pc = HallowConfig.GetConfig(v.hallowId).GetProp();

            Utility.FindChild<Image>(_daotu.transform, "Image").sprite = pc.Icon;

            EventListener listener = EventListener.Get(_daotu);
            listener.onEnter = eve =>
            {
                if (PropTips.Instance == null)
                {
                    ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);

                }
                FacadeMgr.BoardMessage(Commands.TipObjEnter, this, pc, eve.position);
            };
            listener.onExit = eve =>
            {
                FacadeMgr.uiMgr.CloseContentTip();
                FacadeMgr.BoardMessage(Commands.TipObjExit, this);
            };


            // Newer cards go to first sibling and therefore draw behind older ones.
            _daotu.transform.SetAsFirstSibling();

            // Rows hold 5 cards. Index 6 lands in row 1, moves up 80 and rotates to 15 degrees.
            long amount = index % 5;

            _daotu.transform.DOBlendableLocalMoveBy(new Vector3(0, (index / 5) * 80, 0), 0.2f);
            _daotu.transform.DOLocalRotate(new Vector3(0, 0, 15 * amount), 0.2f);







            cards.Add(_daotu);

            index++;
        });


        

       
    }


}
