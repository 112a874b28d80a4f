/*
 * A head-up display for one character: a screen-space panel that follows the target's head and
 * shows HP, shield, AP, name, level, job icon, portrait and buff icons. LateUpdate tracks the head
 * every frame and destroys the HUD once the target is gone. SetCharacterData subscribes to level
 * changes, which OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class Hud : MonoBehaviour
{
    /// <summary>
    /// Buff icon objects keyed by the buff's skill Id, so there is at most one icon per skill.
    /// </summary>
    private Dictionary<string, GameObject> buffs = new Dictionary<string, GameObject>();
    public Transform target;
    public Image hp;

    public GameObject shield;

    public Image shieldValue;

    public Text nameTxt;

    public Image job;

    /// <summary>
    /// The head bone of the target's humanoid Animator. When this is null, LateUpdate falls back to
    /// a child named Head.
    /// </summary>
    Transform headPos;
    public Transform bufflayout;
    public Image face;
    public bool isboss;
    public Image ap;

    /// <summary>
    /// Serialized data saved under the old name isFollow loads into noFollow.
    /// </summary>
    [FormerlySerializedAs("isFollow")] public bool noFollow;
    public Text lv;
    public Text hpvalue;

    private CharacterData _characterData;

    public GameObject views;

    /// <summary>
    /// The running HP colour tween. It is killed before a new one starts, so colour tweens never
    /// stack.
    /// </summary>
    private Tween t;

    // Use this for initialization
    private void Start()
    {
        if (target != null)
        {
            // GetBoneTransform returns null for a non-humanoid rig, which leaves headPos to the
            // fallback in LateUpdate.
            headPos = target.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.Head);
        }
    }


    public void SetCharacterData(CharacterData characterData)
    {
        _characterData = characterData;
        characterData.battleInfo.OnLevelChanged += OnLevelUp;
    }

    private void OnLevelUp(int lastlevelI, int currentLevel)
    {
        SetLevel(currentLevel);
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        // Boss and non-following HUDs keep their layout position and are not auto-destroyed here.
        if (isboss || noFollow)
        {
            return;
        }

        if (target != null)
        {
            if (headPos == null)
            {
                headPos = Utility.FindChild<Transform>(target, "Head");
            }

            // The position is the screen point one unit above the head, as seen by the main
            // camera. The views object mirrors whether the target is active.
            transform.position =
                RectTransformUtility.WorldToScreenPoint(Camera.main, headPos.position + Vector3.up * 1);
            if (views != null)
                views.SetActive(target.gameObject.activeSelf);
        }
        else
        {
            // A null or destroyed target makes the HUD remove itself.
            Destroy(gameObject);
        }
    }

    public void SetLevel(int level)
    {
        lv.text = level.ToString();
    }

    /// <summary>
    /// 设置头像
    /// </summary>
    /// <param name="sprite"></param>
    public void SetFace(Sprite sprite, bool show)
    {
        face.gameObject.SetActive(show);
        face.sprite = sprite;
    }

    /// <summary>
    /// 设置血量
    /// </summary>
    /// <param name="percent">百分比</param>
    public void SetHp(float percent)
    {
        if (t != null)
        {
            t.Kill();
        }

        // Starts from white and tweens over 0.2 s to a red-to-green mix: percent 0 ends red, 1
        // ends green, and 0.5 ends at half red and half green.
        hp.color = Color.white;
        t = hp.DOColor(Color.Lerp(Color.red, Color.green, percent), 0.2f);
        hp.fillAmount = percent;
        // Places the HUD second to last among the canvas children, so the last child stays on top.
        transform?.SetSiblingIndex(FacadeMgr.uiMgr.Canvas.childCount - 2);
    }

    /// <summary>
    /// 如果没有初始化就关闭AP条
    /// </summary>
    public void HideAP()
    {
        if (ap == null)
        {
            return;
        }

        if (ap.gameObject.activeSelf)
        {
            ap.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 设置AP
    /// </summary>
    /// <param name="current"></param>
    /// <param name="max"></param>
    public void SetAp(double current, double max)
    {
        if (ap == null)
        {
            return;
        }

        // The fill is current divided by max; for example, 30 of 120 gives 0.25.
        ap.fillAmount = (float)(current / max);
    }

    /// <summary>
    /// 设置护盾
    /// </summary>
    /// <param name="value"></param>
    public void SetShield(float value)
    {
        // value is a fill fraction, and the shield object shows only while it is above 0.
        shield.SetActive(value > 0);
        shieldValue.fillAmount = value;
        transform.SetSiblingIndex(FacadeMgr.uiMgr.Canvas.childCount - 2);
    }

    /// <summary>
    /// 设置名字
    /// </summary>
    /// <param name="name"></param>
    /// <param name="showName"></param>
    public void SetName(string name, bool showName, bool enmeyColor = false)
    {
        nameTxt.gameObject.SetActive(showName);
        nameTxt.text = name;
        if (enmeyColor)
        {
            // Red is only ever applied, never reset, so the name stays red on later calls made
            // without the flag.
            nameTxt.color = Color.red;
        }
    }

    public void SetJob(GameTypes.JobType type, GameCampType gameCampType, MonsterData monsterData)
    {
        // Players get an icon by numeric job id, enemies get N, R or SR from their monster rank,
        // and NPCs get a fixed icon. Any other camp or rank leaves the sprite unchanged.
        switch (gameCampType)
        {
            case GameCampType.Player:
                job.sprite = ResourceMgr.Load<Sprite>($"Sprites/Icons/jobs/{(int)type}");
                break;
            case GameCampType.Enemy:
                if (monsterData.MonsterLvType == MonsterLvType.Normal)
                {
                    job.sprite = ResourceMgr.Load<Sprite>($"Sprites/Icons/jobs/N");
                }
                else if (monsterData.MonsterLvType == MonsterLvType.Hard)
                {
                    job.sprite = ResourceMgr.Load<Sprite>($"Sprites/Icons/jobs/R");
                }
                else if (monsterData.MonsterLvType == MonsterLvType.Boss)
                {
                    job.sprite = ResourceMgr.Load<Sprite>($"Sprites/Icons/jobs/SR");
                }

                break;
            case GameCampType.NPC:
                job.sprite = ResourceMgr.Load<Sprite>($"Sprites/Icons/jobs/NPC");
                break;
        }
    }

    /// <summary>
    /// 添加BUFF图标
    /// </summary>
    /// <param name="buff"></param>
    public void AddBuffView(BuffData buff)
    {
        // Removing first replaces any existing icon for the same skill, so the Dictionary.Add
        // below never meets a duplicate key.
        RemoveBuffView(buff);
        var go = ResourceMgr.CreateUIPrefab("BuffItem", bufflayout);
        var view = go.GetComponent<BuffView>();
        view.ShowBuff();
        view.SetData(buff);
        buffs.Add(buff.skill.Id, go);
    }

    /// <summary>
    /// 移除BUFF图标
    /// </summary>
    /// <param name="buff"></param>
    public void RemoveBuffView(BuffData buff)
    {
        if (buffs.ContainsKey(buff.skill.Id))
        {
            Destroy(buffs[buff.skill.Id]);
            buffs.Remove(buff.skill.Id);
        }
    }

    /// <summary>
    /// Expects SetCharacterData and SetHp to have run, since it uses both the character data and
    /// the tween.
    /// </summary>
    private void OnDestroy()
    {
        _characterData.battleInfo.OnLevelChanged -= OnLevelUp;
        buffs.Clear();
        t.Kill();
    }
}
