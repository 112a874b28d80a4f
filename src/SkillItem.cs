/*
 * One skill node in the skill store, keyed by propId. A skill counts as locked until its propId is
 * in gameData.SkillChainsStores; SetState greys the item and shows its unlock cost while locked,
 * and RefreshSkill may hide it depending on SkillStore.hasBoxUp. Hovering broadcasts a tooltip
 * request carrying a StoreData built on the fly. Clicking first checks canbuy and levelRequire,
 * which SkillStore fills in, then either unlocks the skill for job coins equal to prop.modelScaler
 * or buys it at prop.buyPrice, each behind a two-button confirmation alert.
 */
using System.Collections.Generic;
using Coffee.UIEffects;
using DG.Tweening;
using static GameTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

    public Image Quality;
    public Image icon;
    public string propId;
    public StoreData slot;

    public UIEffect UiEffect;

    public GameObject locked;

    public Text cost;

    public Text unlockCost;

    public JobType JobType;

    public bool canbuy;


    public bool highlevel;

    public int levelRequire;
    public bool unSell;
    public GameObject lockObj;

    /// <summary>
    /// True while propId is absent from SkillChainsStores; SkillStore counts the items where this
    /// is false to decide whether the next tier opens.
    /// </summary>
    public bool IsLock()
    {
        return !FacadeMgr.gameData.SkillChainsStores.Contains(propId);
    }
    public void SetView(string propId, JobType jobType)
    {
        this.propId = propId;
        var prop = ConfigInfo.GetProp(propId);
        icon.sprite = prop.Icon;
        Quality.color = ColorMgr.GetPropQuality(prop.quality);
        cost.text = prop.buyPrice.ToString();
        // The unlock cost shown is modelScaler truncated to int; the same value is checked and
        // deducted in OnPointerClick.
        unlockCost.text = ((int)prop.modelScaler).ToString();
        JobType = jobType;
        // unSell hides the item even right after its view has been filled in.
        if (unSell) gameObject.SetActive(false);
    }



    // Start is called before the first frame update
    void Start()
    {
        // Refills the labels from the propId already stored on the component, so items placed in
        // the scene show their cost without SetView being called.
        var prop = ConfigInfo.GetProp(propId);
        cost.text = prop.buyPrice.ToString();
        unlockCost.text = ((int)prop.modelScaler).ToString();
        Quality.color = ColorMgr.GetPropQuality(prop.quality);
    }


    /// <summary>
    /// Items whose quality is 3 or above are hidden when SkillStore.hasBoxUp is 2 (SkillStore.Open
    /// sets that when prop "972" is not owned) and shown otherwise; unSell then hides the item
    /// regardless of quality.
    /// </summary>
    void RefreshSkill(PropConfig propConfig)
    {
        //显示
        if ((int)propConfig.quality >= 3)
        {
            if (SkillStore.hasBoxUp == 2)
                this.gameObject.SetActive(false);
            else
                this.gameObject.SetActive(true);
        }
        if (unSell) gameObject.SetActive(false);
    }



    /// <summary>
    /// Reads lock state fresh from SkillChainsStores on each call, so calling it again after an
    /// unlock is enough to clear the grey effect and the lock overlay.
    /// </summary>
    public void SetState()
    {
        var locked = !FacadeMgr.gameData.SkillChainsStores.Contains(propId);
        this.locked.SetActive(locked);
        UiEffect.effectMode = locked ? EffectMode.Grayscale : EffectMode.None;
        unlockCost.gameObject.SetActive(locked);
        var prop = ConfigInfo.GetProp(propId);
        RefreshSkill(prop);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        var prop = ConfigInfo.GetProp(propId);
        // A new StoreData is built on each hover, so its otherDes text always matches the current
        // lock state.
        slot = new StoreData() { num = 1, propId = propId };
        // Locked skills get the unlock text (unlock cost, job colour, quality colour, name);
        // unlocked ones get the purchase text (name and buy price).
        slot.otherDes =!FacadeMgr.gameData.SkillChainsStores.Contains(propId)
             ? string.Format(Localization.Get(90353), (int)prop.modelScaler, ColorMgr.GetJobTypeHex(JobType), "", ColorMgr.GetPropQualityHex(prop.quality), prop.ShowName)
             : string.Format(Localization.Get(90354), prop.ShowName, prop.buyPrice);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, slot, eventData.position);
        this.transform.DOScale(Vector3.one * 1.1f, 0.3f);

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        this.transform.DOScale(Vector3.one * 1f, 0.3f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        var data = ConfigInfo.GetProp(propId);
        // Checked before the level gate, so a skill in a tier that is still closed reports that
        // first.
        if (!canbuy)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(566));
            return;
        }

        // levelRequire is 0 unless SkillStore.SetAllSkilllvrequire copied a tier's needMaxLevel
        // into it.
        if (FacadeMgr.gameData.MaxLevel() < levelRequire)
        {
            FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(1000500), levelRequire));
            return;
        }
        if (!FacadeMgr.gameData.SkillChainsStores.Contains(propId))
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                // The coin balance is checked only when the alert is confirmed, not when it opens.
                // Example: modelScaler 22 and 30 job coins leaves 8 coins, adds the skill chain,
                // refreshes this item and broadcasts the unlock, which SkillStore handles.
                if (FacadeMgr.gameData.GetCoin(JobType) >= (int)data.modelScaler)
                {
                    FacadeMgr.gameData.ChangeCoin(JobType, -(int)data.modelScaler);
                    // Unlocking uses data.Id while the lock check uses propId; both come from the
                    // same prop config.
                    FacadeMgr.gameData.AddSkillChain(data.Id);
                    SetState();
                    FacadeMgr.BoardMessage(Commands.解锁技能, this, this);
                }
                else
                {
                    FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90355));

                }
            }, null, Localization.Get(90356),
                           string.Format(Localization.Get(90353), (int)data.modelScaler, ColorMgr.GetJobTypeHex(JobType), "", ColorMgr.GetPropQualityHex(data.quality), data.ShowName),
                            Localization.Get(90356), Localization.Get(200297)
                );
        }
        else
        {
            // Once unlocked, clicking buys one copy of the prop after confirmation.
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {

                FacadeMgr.gameData.BuyProp(propId, 1);

            }, null, Localization.Get(90357),
                string.Format(Localization.Get(90358), ColorMgr.GetPropQualityHex(data.quality), data.ShowName, data.buyPrice),
                Localization.Get(90357), Localization.Get(200297)
                );
        }
    }


}
/// <summary>
/// Per-job tier table filled by SkillStore.ResetSkillItemInfo; SkillItemLists is ordered from the
/// first tier to the last.
/// </summary>
[System.Serializable]
public class SkillItemInfo
{
    public JobType job;
    public List<SkillItemList> SkillItemLists;

}
/// <summary>
/// One tier of skills: needBuyNum is how many skills of this tier must be unlocked before the next
/// tier opens, and needMaxLevel is copied into each item's levelRequire.
/// </summary>
[System.Serializable]
public class SkillItemList
{
    public int needBuyNum;
    public int level;
    public Text needNumText;
    public GameObject list;

    public List<SkillItem> SkillItems;
    public int needMaxLevel;
}
