/*
 * Drives a tutorial: after a battle starts and either first combatant's CheckHpRate reports true,
 * guide steps activate in order, each switching sets of objects on and off and waiting for its
 * trigger key. GUIDE_Utility separately copies an object into the dialog layer with a click button
 * on top.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIDE_Utility
{
    public static GameObject CopyButtonToDialog(GameObject rootObj, System.Action clickAction)
    {
        var ds = FacadeMgr.uiMgr.GetUI<DialogSystem>(SystemType.DialogSystem);
        // Instantiated with worldPositionStays false under the dialog root, then moved to the
        // source's world position so the copy overlays the original.
        var obj=GameObject.Instantiate(rootObj, ds.createRoot, false);
        obj.transform.position = rootObj.transform.position;
        var but = ResourceMgr.CreateUIPrefab("ClickTarget", obj.transform).AddComponent<Button>();
        but.onClick.AddListener(() =>
        {
            // clickAction may be null; the listener then does nothing.
            clickAction?.Invoke();
        });
        return obj;
    }
}


[Serializable]
public class GuideInstuction
{
    public bool isActive;
    public GameObject[] openObjs;
    public GameObject[] closeObjs;
    public bool isGodTimeTrigger;
    public bool isGodSkillTrigger;
    public bool showNextButton;
    
    public GuideInstuction Active()
    {
        foreach (var a in openObjs)
        {
            a.SetActive(true);
        }
        foreach (var a in closeObjs)
        {
            a.SetActive(false);
        }

        // Returning itself lets a caller activate a step and keep it as current in one expression.
        return this;
    }
}


public class MyGuideProcessing : MonoBehaviour
{
    private CharacterBattleCtrl player;
    private CharacterBattleCtrl enemy;
    public GuideInstuction[] objs;
    bool startCheck;
    bool startGodGuide;
    private GuideInstuction currentINs;
    public bool isGuideProcessing;
    private int index=0;
    void Start()
    {
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartBattle);
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs until OnStartBattle has filled player and enemy.
        if (startCheck)
        {
            if (!startGodGuide)
            {
                if (player.CheckHpRate() || enemy.CheckHpRate())
                {
                    isGuideProcessing = true;
                    startGodGuide = true;
                    ShowGodGuide();
                }
            }
            else
            {
                // Steps with neither trigger flag never advance from here; only an outside
                // ActiveNext call moves past them.
                if (currentINs.isGodTimeTrigger)
                {
                    if (InputManager.GetKeyDown(FacadeMgr.inputMgr.godTime))
                    {
                        // Advances first, then broadcasts with the player as payload.
                        ActiveNext();
                        FacadeMgr.BoardMessage(Commands.OpenGodTimeGuide, this, player);
                    }
                } 
                else if (currentINs.isGodSkillTrigger)
                {
                    if (InputManager.GetKeyDown(FacadeMgr.inputMgr.godSkill))
                    {
                        ActiveNext();
                    }
                }
            }
        }

    }

    void ShowGodGuide()
    {
       currentINs = objs[index].Active();
    }

    public void ActiveNext()
    {
        // At the last step OnDone runs and index stays put, e.g. with three steps index stops at 2
        // and currentINs keeps that step.
        if (index == objs.Length - 1)
        {
            OnDone();
            return;
        }
        index++;
        currentINs = objs[index].Active();
    }

    void OnDone()
    {
        
    }



    void OnStartBattle(object[] parms)
    {
        startCheck = true;
        player = MonoSingleton<SimBattle>.Instance.players[0];
        enemy = MonoSingleton<SimBattle>.Instance.enemys[0];
    }
}
