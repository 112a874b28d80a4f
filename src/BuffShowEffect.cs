/*
 * Presents the battle's opening buffs as cards: one per enemy skill, player skill and player rune
 * buff. Each card is created at once, then given its icon, its name and a delayed spin. After the
 * spin, SimBattle spawns the matching world, player or rune effect.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using static GameTypes;
using UnityEngine.UI;
using System.Linq;

public class BuffShowEffect : MUIBase
{
    public GameObject playerCard;
    public GameObject enemyCard;

    public Transform center;
    public Transform left;
    public Transform right;

    public Transform playerLayout;
    public Transform enemyLayout;
    public List<GameObject> playerBuffCards = new List<GameObject>();
    /// <summary>
    /// Rune cards share the player card prefab and layout with skill cards but are tracked in their
    /// own list.
    /// </summary>
    public List<GameObject> playerRunBuffCards=new List<GameObject>();
    public List<GameObject> enmeyBuffCards = new List<GameObject>();
    BuffShowType showType;

    public override void OnAwake()
    {
        base.OnAwake();
    }
    /// <summary>
    /// parms[0] is the player skills, parms[1] the player rune buffs and parms[2] the enemy skills;
    /// all three must be non-null lists, since their Count is read.
    /// </summary>
    public void OnBuffShow(params object[] parms)
    {
        var _playerSkillConfigs = parms[0] as List<SkillConfig>;
        var _playerRunSkillCofings= parms[1] as List<SimBattle.CharacterRunesBuff>;
        var _enemySkillConfigs= parms[2] as List<SkillConfig>;

        // Cards are appended in config order, and the callbacks below look up card i and config i
        // together.
        for (int i = 0; i < _enemySkillConfigs.Count; i++)
        {
              var skill = _enemySkillConfigs[i];
            var go = ResourceMgr.CreateUIPrefab(enemyCard, enemyLayout);
            go.SetActive(true);
            enmeyBuffCards.Add(go);
        }


        for (int i = 0; i < _playerSkillConfigs.Count; i++)
        {
            var skill = _playerSkillConfigs[i];
            
            var go = ResourceMgr.CreateUIPrefab(playerCard, playerLayout);
            go.SetActive(true);
            playerBuffCards.Add(go);
        }

        for (int i = 0; i < _playerRunSkillCofings.Count; i++)
        {
            var runeSkils = _playerRunSkillCofings[i];

            var go = ResourceMgr.CreateUIPrefab(playerCard, playerLayout);
            go.SetActive(true);
            playerRunBuffCards.Add(go);
        }
        SoundManager.Create2DAudio("CardAppear");
        SoundManager.Create2DAudio("Debuff");
        // Called with the card count and each index. The icon and name are set right away. The
        // effect waits for the one-second delay and a 0.3-second punch of 720 degrees around the
        // up axis.
        Utility.Instance.CreateFrameDo(enmeyBuffCards.Count,(i)=> {
            var cardobj = enmeyBuffCards[i];
            SkillConfig skillConfig = _enemySkillConfigs[i];
            Sequence card = DOTween.Sequence();
            card.SetDelay(1);
            card.Append(cardobj.transform.DOBlendablePunchRotation(Vector3.up * 720, 0.3f));
            card.AppendCallback(() => { MonoSingleton<SimBattle>.Instance.CreateWorldHallowBuffEffects(skillConfig.SkillModelId); }) ;
            Utility.FindChild<Image>(cardobj.transform, "Image").sprite = ResourceMgr.LoadSprite(skillConfig.iconPath);
            Debug.Log(skillConfig.ShowName);
            Utility.FindChild<Text>(cardobj.transform, "Text").text = skillConfig.ShowName;                       
        });

        
        // Same steps for player skills, ending in the player hallow effect.
        Utility.Instance.CreateFrameDo(playerBuffCards.Count, (i) =>
        {
            var cardobj = playerBuffCards[i];
            SkillConfig skillConfig = _playerSkillConfigs[i];
            Sequence card = DOTween.Sequence();
            card.SetDelay(1);
            card.Append(cardobj.transform.DOBlendablePunchRotation(Vector3.up * 720, 0.3f));
            card.AppendCallback(() => { MonoSingleton<SimBattle>.Instance.CreatePlayerHallowBuffEffects(skillConfig.SkillModelId); });
            Utility.FindChild<Image>(cardobj.transform, "Image").sprite = ResourceMgr.LoadSprite(skillConfig.iconPath);
            Debug.Log(skillConfig.ShowName);
            Utility.FindChild<Text>(cardobj.transform, "Text").text = skillConfig.ShowName;
        });
      
        // Rune cards take their icon and name from the rune buff's skill and pass its cbc on to
        // the rune effect.
        Utility.Instance.CreateFrameDo(playerRunBuffCards.Count, (i) =>
        {
            var cardobj = playerRunBuffCards[i];
            SimBattle.CharacterRunesBuff runbuff = _playerRunSkillCofings[i];
            Sequence card = DOTween.Sequence();
            card.SetDelay(1);
            card.Append(cardobj.transform.DOBlendablePunchRotation(Vector3.up * 720, 0.3f));
            card.AppendCallback(() => { MonoSingleton<SimBattle>.Instance.CreatePlayerRuneEffects(runbuff.skill,runbuff.cbc); });
            Debug.Log(runbuff.skill);
            Utility.FindChild<Image>(cardobj.transform, "Image").sprite = ResourceMgr.LoadSprite(runbuff.skill.iconPath);
            Utility.FindChild<Text>(cardobj.transform, "Text").text = runbuff.skill.ShowName;
        });
    }
}
