/*
 * Skill store window with one wheel per job. database holds, per job, an ordered list of tiers of
 * SkillItems, built from the scene hierarchy by the ResetSkillItemInfo context-menu tool. Pressing
 * a camp button sets job, and RefreshBlocks shows that job's wheel, refreshes the lock state of
 * each of its items, then runs CompareShow across the tiers so each tier opens only when enough
 * skills of the tier before it are unlocked. The other context-menu tools rewrite skill prop
 * configs saved with ES3. The static hasBoxUp is set on Open, read by SkillItem, and reset on
 * destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using static GameTypes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkillStore : MUIBase
{
    public Transform center;
    public Button withDrawBtn;

    private CanvasGroup cg;


    public GameObject Picker;

    public float radius;

    public GameObject rootgo;

    public int job;

    public GameObject[] jobWheel;

    public Transform vlayout;

    /// <summary>
    /// Static, so one selection marker is shared by every SkillStore and survives after this window
    /// is destroyed.
    /// </summary>
    public static GameObject selecting;

    public Text jobText;

    private List<SkillItem> items = new List<SkillItem>();


    public List<SkillItemInfo> database = new List<SkillItemInfo>();
    public List<Button> campBtns = new List<Button>();

    public Dictionary<string,PropConfig> props = new Dictionary<string, PropConfig>();

    /// <summary>
    /// Read by SkillItem.RefreshSkill: 1 when prop "972" is owned, 2 when it is not, 0 outside an
    /// opened store.
    /// </summary>
    public  static int hasBoxUp;

    public List<Text> levelReuiretext = new List<Text>();
    public GameObject Lvrequire;

    public  override void OnDestroy()
    {
        base.OnDestroy();
        // 还原默认值
        hasBoxUp = 0;
    }

    /// <summary>
    /// Editor tool: loads the prop dictionary saved with ES3, assigns tier index and quality to
    /// each skill item found under the wheels, and saves it back.
    /// </summary>
    [ContextMenu("ResetSkillPropInfo")]
    public void ResetSkillPropInfo()
    {
        props = ES3.Load<Dictionary<string,PropConfig>>(AppConst.propDic,AppConst.PropSave);
        for (int i = 0; i < jobWheel.Length; i++)
        {
            // Each wheel keeps its tiers under a child named "0", in children named "0" to "9".
            Transform rootGo = jobWheel[i].transform.Find("0");
            for (int j = 0; j < 10; j++)
            {
                //获取List下的技能物件
              SkillItem[] skillItems = rootGo.Find((j).ToString()).GetComponentsInChildren<SkillItem>();

              foreach (var item in skillItems)
              {
                  // Looks up the prop by the SkillItem GameObject's name, so each item must be
                  // named after a key in the saved dictionary or the indexer throws.
                  var data = props[item.name];
                  data.skillAmount = j;
                  // Tier to quality: 0-3 gives 优秀, 4-5 卓越, 6-7 史诗, 8 传奇, 9 神迹.
                  if (j <= 3)
                  {
                      data.quality = QualityType.优秀;
                  }
                  else if(j<6){
                      data.quality = QualityType.卓越;
                  }else if(j<=7)
                  {
                      data.quality = QualityType.史诗;
                  }else if(j ==8)
                  {
                      data.quality = QualityType.传奇;
                  }else if(j== 9)
                  {
                      data.quality = QualityType.神迹;
                  }else if (j ==10)
                  {
                      data.quality = QualityType.创世;
                  }
              }
            }
        }

        if (props.Count == 0)
        {
            Debug.LogError("没有数据不能保存");
            return;
        }
           ES3.Save(AppConst.propDic, props,AppConst.PropSave);
        Debug.Log("保存成功");
    }



    /// <summary>
    /// Editor tool that rebuilds database from the hierarchy: one SkillItemInfo per wheel, with job
    /// set to the wheel's index, and ten tiers each.
    /// </summary>
    [ContextMenu("ResetSkillItemInfo")]
    public void ResetSkillItemInfo()
    {
        // Replacing database resets every tier's needMaxLevel to 0, so level requirements must be
        // entered again after a rebuild.
        database = new List<SkillItemInfo>();
        for (int i = 0; i < jobWheel.Length; i++)
        {
            SkillItemInfo skillItemInfo = new SkillItemInfo();
            skillItemInfo.SkillItemLists = new List<SkillItemList>();
            Transform rootGo = jobWheel[i].transform.Find("0");
            skillItemInfo.job = (JobType)i;
            database.Add(skillItemInfo);
            for (int j = 0; j < 10; j++)
            {
               
               Transform rootChildGO =  rootGo.Find((j).ToString());
              Text neednum = rootChildGO.Find("neednum").GetComponent<Text>();
              SkillItem[] skillItems = rootChildGO.GetComponentsInChildren<SkillItem>();
                
                SkillItemList skillItemList = new SkillItemList();
                skillItemList.level = j;
                skillItemList.list = rootChildGO.gameObject;
                skillItemList.needNumText = neednum;
                // The tier's "neednum" label text becomes needBuyNum; Convert.ToInt32 throws if
                // that text is not a number.
                skillItemList.needBuyNum = Convert.ToInt32(neednum.text);
                skillItemList.SkillItems = new List<SkillItem>();
                skillItemList.SkillItems.AddRange(skillItems);
                skillItemInfo.SkillItemLists.Add(skillItemList);
            }
        }
        
    }

    /// <summary>
    /// Editor tool: for each tier whose needMaxLevel is non-zero, creates a Lvrequire label under
    /// its neednum text reading "Lv " plus the level.
    /// </summary>
    [ContextMenu("Createlvrequire")]
    public void CreateLvreuqire()
    {
        for (int i = 0; i < jobWheel.Length; i++)
        {
            Transform rootGo = jobWheel[i].transform.Find("0");
            // Indexes database by wheel index, so database must have been built in the same wheel
            // order.
            for (int j = 0; j < database[i].SkillItemLists.Count; j++)
            {
                Transform rootChildGO =  rootGo.Find((j).ToString());
                Text neednum = rootChildGO.Find("neednum").GetComponent<Text>();
                if (database[i].SkillItemLists[j].needMaxLevel != 0)
                {
                    var obj = Instantiate(Lvrequire, neednum.transform, false);
                    var text = obj.GetComponent<Text>();
                    text.text = "Lv " + database[i].SkillItemLists[j].needMaxLevel.ToString();
                }
            }
           
        }
    }

    /// <summary>
    /// Editor tool copying each tier's needMaxLevel into levelRequire on all of its skill items,
    /// which SkillItem.OnPointerClick checks against the player's max level.
    /// </summary>
    [ContextMenu("SetAllSkilllvrequire")]
    public void SetAllSkilllvrequire()
    {
        foreach (var skillItemInfo in database)
        {
            foreach (var skillItemList in skillItemInfo.SkillItemLists)
            {
                foreach (var skillItem in skillItemList.SkillItems)
                {
                    skillItem.levelRequire =  skillItemList.needMaxLevel;
                }
            }
        }
    }


    /// <summary>
    /// Editor tool that rewrites pricing and levelling fields of skill props, then saves the
    /// dictionary.
    /// </summary>
    [ContextMenu("ResetPropSkillInfos")]
    public void ResetPropSkills()
    {
        var data = ES3.Load<Dictionary<string, PropConfig>>(AppConst.propDic, AppConst.PropSave);

        foreach (var datavalue in data)
        {
            if (datavalue.Value.propfuc == PropFuc.技能)
            {
                datavalue.Value.qualityAssessment = 0.03;//浮动百分比3% 
            }
        }

        foreach (var skillItemInfo in database)
        {
            JobType job = skillItemInfo.job;
            foreach (var list in skillItemInfo.SkillItemLists)
            {
                foreach (var skillItem in list.SkillItems)
                {
                    //获取道具
                   var propData = data[skillItem.propId];
                   propData.costCurrentType = CurrencyType.SkillPoint;
                   // Price grows 75 per tier plus 1000 per quality step above 2. Example: tier
                   // index 4 at quality 5 gives 5*75 + 1000*3 = 3375; quality 2 or below adds
                   // nothing.
                   propData.buyPrice = ((list.level+1) *75) + 1000*Mathf.Max(0,(int)propData.quality-2); //价格
                   // SkillItem reads modelScaler as the unlock cost; tier index 4 gives 2 + 4*5 =
                   // 22.
                   propData.modelScaler = 2+list.level*5;          //通过模型放大表示消耗技能点
                   propData.MaxLevel = 9;//最大等级
                   propData.PreLevelExp = propData.buyPrice;//升级经验  和售价一样
                   propData.PreExpLevelAccFactor = 0.08;//浮动百分比8
                   Debug.Log(propData.Name + " " + job);
                }
            }
        }
        
        ES3.Save(AppConst.propDic, data, AppConst.PropSave);
    }


    public override void OnAwake()
    {
        base.OnAwake();
        var tipObj = PropTips.Instance;
        if (tipObj) { }
        // Listens for the unlock broadcast that SkillItem sends after a successful unlock.
        command.AddMessage(Commands.解锁技能,this,OnSkillUnlock);

        Utility.FindChild<Button>(transform, "Close").onClick.AddListener(() =>
        {
            this.Close();
        });
        cg = gameObject.AddComponent<CanvasGroup>();


        for (int i = 0; i < campBtns.Count; i++)
        {
            Button btn = campBtns[i];

            // Each listener captures its own btn; the button's name is parsed as the job index
            // used for jobWheel and database.
            btn.onClick.AddListener(() =>
            {
                Selecting(btn);
                job = Convert.ToInt32(btn.name);
                RefreshBlocks();
            });
        }
        // The original effect object stays hidden and serves as a template; OnSkillUnlock
        // activates copies.
        UnLockEffect.gameObject.SetActive(false);
    }


    public GameObject UnLockEffect;

    /// <summary>
    /// parms[0] is the SkillItem that was unlocked; the effect copy is placed at its position after
    /// the tiers are refreshed.
    /// </summary>
    void OnSkillUnlock(params object[] parms)
    {
        RefreshBlocks();
        var skill = parms[0] as SkillItem;
        var unlockObj = ResourceMgr.CreateUIPrefab(UnLockEffect, transform);
        unlockObj.transform.position = skill.transform.position;
        unlockObj.SetActive(true);
    }

    public override void Open(params object[] parms)
    {

        // Set before the first camp button is invoked below, because that click refreshes every
        // item and RefreshSkill reads hasBoxUp.
        hasBoxUp = FacadeMgr.gameData.ContainProp("972")?1:2;
        cg.alpha = 0;
        cg.DOFade(1, 1);
        base.Open(parms);
        // Simulates a click on the first camp button so the window opens on that camp with its
        // selection marker and refreshed tiers.
        campBtns[0].onClick.Invoke();

    }




    void RefreshBlocks()
    {
        int jobIndex = job;
        for (int i = 0; i < jobWheel.Length; i++)
        {
            jobWheel[i].SetActive(i == jobIndex);
        }

        // Only the active job's items are refreshed; the other wheels are hidden and keep whatever
        // state they last had.
        foreach (var skillItemList in database[jobIndex].SkillItemLists)
        {
            foreach (var skill in skillItemList.SkillItems)
            {
                skill.SetState();
            }
        }

        ShowNext();
    }

    public void ShowNext()
    {
        int jobIndex = job;
        List<SkillItemList> skillItemList = database[jobIndex].SkillItemLists;
        CompareShow(skillItemList, 0);
    }

    /// <summary>
    /// Walks tiers recursively from index onward. Tier 0 is always shown and buyable. Every later
    /// tier counts unlocked items in the tier before it: with needBuyNum 3 and 1 unlocked, the
    /// earlier tier's label shows 2, this tier turns red and its items refuse clicks; at 3 or more
    /// unlocked the label shows 0 and the tier turns green and buyable.
    /// </summary>
    private void CompareShow(List<SkillItemList> skillItemList,int index)
    {
        if (index == 0)
        {
            skillItemList[index].list.SetActive(true);
            foreach (var skill in skillItemList[index].SkillItems)
            {
                skill.canbuy = true;
            }
        }
        else {

            SkillItemList parentItemList = skillItemList[index - 1];
            SkillItemList callItemList = skillItemList[index];
            int buynum = parentItemList.SkillItems.Count((x) => !x.IsLock());
            int needBuyNum = Mathf.Max(0, parentItemList.needBuyNum - buynum);
            parentItemList.needNumText.text = needBuyNum.ToString();
            callItemList.list.GetComponent<Image>().color = needBuyNum == 0 ? Color.green : Color.red;
            foreach (var skill in callItemList.SkillItems)
            {
                skill.canbuy = needBuyNum == 0;
            }
        }

        // Recursion depth equals the number of tiers, ending at the last one.
        if (index < skillItemList.Count - 1)
            CompareShow(skillItemList, ++index);
    }


    void Selecting(Button btn)
    {
        // The marker is created once and then reparented to whichever button was pressed.
        if (selecting == null)
        {
            selecting = ResourceMgr.CreateUIPrefab("selecting", btn.transform);
        }
        selecting.transform.SetParent(btn.transform, false);
        selecting.transform.localPosition = Vector3.zero;
        Utility.CreateSelecting(btn.transform, "selecting");
    }



}
