/*
 * Displays one character card: face, level, job colour, an optional camp icon and an on-fight
 * marker. It reports hover and click through broadcast messages. Awake finds the face, Lv and job
 * children and the button, and SetData needs them. A click moves one static selection marker under
 * this card, then broadcasts TeamItemSelected and TipObjExit. Hover shows a select arrow and a tip
 * only when data is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UniRx;
using System;

public class TeamItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image face;
    public Text lv;
    public Image camp;
    public Image job;
    public Button btn;
    public CharacterData data;
    public Image img;
    /// <summary>
    /// Static, so every card shares one marker: the first click creates it and later clicks
    /// reparent it.
    /// </summary>
    public static GameObject selecting;
    public bool showEquiped;
    public GameObject equiped;

    public bool useFaceView;

    GameObject redDot;
    public bool canDrag = true;
    GameObject currentClone;
    void Awake()
    {
        face = Utility.FindChild<Image>(transform, "face");
        lv = Utility.FindChild<Text>(transform, "Lv");
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnPlayerClicked);
        img = GetComponent<Image>();
        job = Utility.FindChild<Image>(transform, "job");
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas, false);
        }
        // The tips prefab is ensured before this check, so even an empty card creates it.
        if (data == null)
            return;

        Utility.CreateSelectArrowing(transform, "SelectArrow");
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data, (Vector2)transform.position, true);
    }
    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
    public void OnPlayerClicked()
    {
        if (selecting == null)
        {
            selecting = ResourceMgr.CreateUIPrefab("selecting", transform, false);
        }

        // Reparenting with worldPositionStays false and then zeroing the local position centres
        // the marker on this card.
        selecting.transform.SetParent(transform, false);
        selecting.transform.localPosition = Vector3.zero;
        FacadeMgr.BoardMessage(Commands.TeamItemSelected, this, data);
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
    public void SetData(CharacterData cd)
    {
        data = cd;
        new AttributeMgr(data);
        if (gameObject.name.Contains("Face"))
        {
            face.sprite = cd.GetFaceIcon();
        }
        else
        {
            face.sprite = cd.GetFaceIcon();
        }
        // useFaceView replaces the face icon chosen just above.
        if (useFaceView)
        {
            face.sprite = cd.GetFaceView();
        }
        // cd and its battleInfo are read without a null check.
        lv.text = cd.battleInfo.level.ToString();
        // job is a UnityEngine.Object, so this only passes when the job child was found and is not
        // destroyed.
        if (job)
        {
            job.color = ColorMgr.GetJobType(cd.battleInfo.job);
        }
        // camp is not looked up in Awake, so it is only filled when assigned on the component.
        if (camp != null)
        {
            camp.sprite = cd.GetJobIcon();
        }
        // When showEquiped is false, the marker keeps whatever state it had.
        if (showEquiped)
        {
            // Any on-fight slot holding this Cid marks the card as equipped. The marker prefab is
            // created on first need and only toggled after that.
            if (FacadeMgr.gameData.onfightDatas.Any(x => x.Value.Equals(data.Cid)))
            {
                if (equiped == null)
                {
                    equiped = ResourceMgr.CreateUIPrefab("CardPickSystem/Equiped", transform, false);
                }
                equiped.SetActive(true);
            }
            else
            {
                if (equiped != null)
                    equiped.SetActive(false);
            }
        }

    }
}
