/*
 * Chooses a combat target for a battle character. SeekTarget maps a FindMode to a FindLogical
 * subclass built around the searching object, and that subclass's Find returns the chosen
 * GameObject or null. Enemy searches use the physics sphere check on the opposing side's layer,
 * and ally searches use the searcher's own layer. Several modes first keep the character's current
 * target when it is on the wanted side. Some modes read battle-wide state from SimBattle, and
 * LowHpRateFried also writes its chosen target back to the character.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TragetFinder
{
    /// <summary>
    /// skillGroupConfig is read only by the ally modes built with it; an unknown mode returns null.
    /// </summary>
    public static  GameObject SeekTarget(FindMode mode, GameObject finder, SkillGroupConfig skillGroupConfig = null)
    {
        switch (mode)
        {
            case FindMode.NearEnemy:
                return new NearFindLogical(finder).Find();
            case FindMode.LowHpEnemy:
                return new LowHPFinderLogical(finder).Find();
            case FindMode.HighDmgEnemy:
                return new HighBattleScoreFinderLogical(finder).Find();
            case FindMode.Hatred:
                return new HatredFinderLogical(finder).Find();
            case FindMode.LowHPFriend:
                return new NearLowerFriendFindLogical(finder).Find();
            case FindMode.NoContainThisSkillFriends:
                return new NoContainSkillFriendFindLogical(finder, skillGroupConfig).Find();
            case FindMode.HasDeBuffFriends:
                return new HasDebuffFriednFindLogical(finder, skillGroupConfig).Find();
            case FindMode.LowHpRateFriend:
                return new LowHpRateFried(finder, skillGroupConfig).Find();
            case FindMode.DeadFriend:
                return new DeadFriend(finder, skillGroupConfig).Find();
            default:
                return null;
        }
    }
    public abstract class FindLogical
    {
        public GameObject finder;
        /// <summary>
        /// The searcher's CharacterBattleCtrl, looked up once in the constructor; the Find methods
        /// read the current target from it.
        /// </summary>
        public CharacterBattleCtrl cbc;
        public abstract GameObject Find();
        /// <summary>
        /// Set only by the two-argument constructor; it stays null otherwise.
        /// </summary>
        public SkillGroupConfig SkillGroupConfig;
        public FindLogical(GameObject finder)
        {
            this.finder = finder;
            cbc = finder.GetComponent<CharacterBattleCtrl>();
        }
        public FindLogical(GameObject finder, SkillGroupConfig skillGroupConfig)
        {
            this.finder = finder;
            this.SkillGroupConfig = skillGroupConfig;
            cbc = finder.GetComponent<CharacterBattleCtrl>();
        }
        /// <summary>
        /// The two battle sides sit on layers 30 and 31, so enemies are looked up on the other one;
        /// a searcher on any other layer searches layer 30.
        /// </summary>
        protected Collider[] EnemyCheck(int radius = 50)
        {
            int layer = 30;
            if (finder.layer == 30)
            {
                layer = 31;
            }
            else if (finder.layer == 31)
            {
                layer = 30;
            }

            Collider[] collider = Utility.SphereRayCheck(finder, layer, radius);
            return collider;
        }
        protected Collider[] FriendCheck(int radius = 50)
        {
            return Utility.SphereRayCheck(finder, finder.layer, radius);
        }
    }
    public class NoContainSkillFriendFindLogical : FindLogical
    {
        public NoContainSkillFriendFindLogical(GameObject finder) : base(finder) { }
        public NoContainSkillFriendFindLogical(GameObject finder, SkillGroupConfig skillGroupConfig) : base(finder, skillGroupConfig) { }
        public override GameObject Find()
        {
            // Only skills tagged SkillBuff look for a recipient; every other case targets the
            // caster itself.
            if (Utility.BinaryEnum((int)(SkillGroupConfig.tag), AISkillTag.SkillBuff))
            {
                // The loop returns on its first element, so only the first buff of buffs[0]
                // decides the result: a random ally lacking that buff, or the caster when every
                // ally has it.
                foreach (var buff in SkillGroupConfig.buffs[0])
                {
                    var friend = cbc.FindFriendsNoContainBuff(buff);
                    if (friend.Count > 0)
                    {
                        return friend[Utility.RollIndex(0, friend.Count)].gameObject;
                    }
                    else
                    {
                        return cbc.gameObject;
                    }
                }
                return cbc.gameObject;
            }
            else
            {
                return cbc.gameObject;
            }
        }
    }
    public class NearLowerFriendFindLogical : FindLogical
    {
        public NearLowerFriendFindLogical(GameObject finder) : base(finder) { }

        public override GameObject Find()
        {
            // Keeps the current target when it is already an ally.
            if (cbc.target != null && cbc.target.layer == cbc.gameObject.layer)
            {
                return cbc.target;
            }
            CharacterBattleCtrl self = finder.GetComponent<CharacterBattleCtrl>();
            List<CharacterBattleCtrl> cbcs = new List<CharacterBattleCtrl>();
            // Gathers living, distinct allies within radius 90, then adds the searcher itself so
            // it can be chosen too.
            Collider[] colliders = Utility.SphereRayCheck(finder, finder.layer, 90);
            foreach (var col in colliders)
            {
                CharacterBattleCtrl cbc = col.GetCBC();
                if (cbc != null && !cbc.isDead && !cbcs.Contains(cbc))
                {
                    cbcs.Add(cbc);
                }
            }
            cbcs.Add(self);
            CharacterBattleCtrl result = null;
            double tempResult = 1;
            // On the layer 30 side, a searcher whose DeathRate is at or below 0.2 picks itself on
            // an 80% roll. Otherwise the lowest DeathRate under 1 wins, so 0.9, 0.4 and 0.6 give
            // the 0.4 ally. The other side uses a 70% roll and otherwise takes the character
            // SimBattle reports as most hated.
            if (finder.layer == 30)
            {
                if (self.DeathRate <= 0.2 && Utility.Roll(0.8f))
                {
                    result = self;
                }
                else
                {
                    for (int i = 0; i < cbcs.Count; i++)
                    {
                        if (cbcs[i].DeathRate < tempResult)
                        {
                            result = cbcs[i];
                            tempResult = cbcs[i].DeathRate;
                        }
                    }
                }
            }
            else
            {
                if (self.DeathRate <= 0.2 && Utility.Roll(0.7f))
                {
                    result = self;
                }
                else
                {
                    result = SimBattle.GetMaxHartedCharacter();
                }
            }
            // Falls back to the searcher when nothing was chosen, for example when every DeathRate
            // is 1 or above.
            if (result != null)
            {
                return result.gameObject;
            }
            return self.gameObject;
        }
    }

    public class NearFindLogical : FindLogical
    {
        public NearFindLogical(GameObject finder) : base(finder) { }

        public override GameObject Find()
        {
            // Keeps the current target when it is on another layer.
            if (cbc.target != null && cbc.target.layer != cbc.gameObject.layer)
            {
                return cbc.target;
            }
            List<CharacterBattleCtrl> cbcs = new List<CharacterBattleCtrl>();
            Collider[] colliders = EnemyCheck(200);
            foreach (var col in colliders)
            {
                CharacterBattleCtrl cbc = col.GetCBC();
                if (cbc != null && !cbc.isDead && !cbcs.Contains(cbc))
                {
                    cbcs.Add(cbc);
                }
            }
            GameObject result = null;
            // Starts at 999, so only enemies nearer than that replace it; the result stays null
            // when no living enemy is found within radius 200.
            float tempResult = 999;
            for (int i = 0; i < cbcs.Count; i++)
            {
                float distance = Vector3.Distance(cbcs[i].transform.position, finder.transform.position);
                if (distance < tempResult)
                {
                    result = cbcs[i].gameObject;
                    tempResult = distance;
                }
            }
            return result;
        }
    }
    public class LowHPFinderLogical : FindLogical
    {
        public LowHPFinderLogical(GameObject finder) : base(finder) { }

        public override GameObject Find()
        {
            List<CharacterBattleCtrl> cbcs = new List<CharacterBattleCtrl>();
            Collider[] colliders = EnemyCheck(200);
            foreach (var col in colliders)
            {
                CharacterBattleCtrl cbc = col.GetCBC();
                if (cbc != null && !cbc.isDead && !cbcs.Contains(cbc))
                {
                    cbcs.Add(cbc);
                }
            }
            GameObject result = null;
            // The lowest current Hp.Value wins. The strict comparison keeps the earlier enemy on
            // ties, and finding no enemies gives null.
            if (cbcs.Count == 1)
            {
                return cbcs[0].gameObject;
            }
            else if (cbcs.Count > 1)
            {
                double tempResult = cbcs[0].Hp.Value;
                result = cbcs[0].gameObject;
                for (int i = 0; i < cbcs.Count; i++)
                {
                    if (tempResult > cbcs[i].Hp.Value)
                    {
                        result = cbcs[i].gameObject;
                        tempResult = cbcs[i].Hp.Value;
                    }
                }
                return result;
            }
            else
            {
                return result;
            }
        }
    }
    public class HighBattleScoreFinderLogical : FindLogical
    {
        public HighBattleScoreFinderLogical(GameObject finder) : base(finder)
        {
            // Logs a localized message each time this finder is built.
            Debug.Log(Localization.Get(90551));
        }

        public override GameObject Find()
        {
            List<CharacterBattleCtrl> cbcs = new List<CharacterBattleCtrl>();
            // Uses the default radius of 50, smaller than the other enemy searches.
            Collider[] colliders = EnemyCheck();
            foreach (var col in colliders)
            {
                CharacterBattleCtrl cbc = col.GetCBC();
                if (cbc != null && !cbc.isDead && !cbcs.Contains(cbc))
                {
                    cbcs.Add(cbc);
                }
            }
            double tempResult = 0;
            int hightDamageUnit = -1;
            for (int i = 0; i < cbcs.Count; i++)
            {
                // Scores each enemy by ATK plus MAG. Because the best score starts at 0, an enemy
                // whose sum is 0 or less is never picked, and a field of such enemies returns
                // null.
                double atk = cbcs[i].ATK + cbcs[i].MAG;
                if (atk > tempResult)
                {
                    tempResult = atk;
                    hightDamageUnit = i;
                }
            }
            if (hightDamageUnit != -1)
            {
                return cbcs[hightDamageUnit].gameObject;
            }
            return null;
        }
    }
    public class HatredFinderLogical : FindLogical
    {
        public HatredFinderLogical(GameObject finder) : base(finder)
        {

        }

        public override GameObject Find()
        {
            // Targets whoever SimBattle reports as most hated; when that is null, falls back to
            // the nearest-enemy search.
            CharacterBattleCtrl hatredOwner = SimBattle.GetMaxHartedCharacter();
            if (hatredOwner == null)
            {
                return new NearFindLogical(finder).Find();
            }
            else
            {
                return hatredOwner.gameObject;
            }
        }
    }
    public class HasDebuffFriednFindLogical : FindLogical
    {
        public HasDebuffFriednFindLogical(GameObject finder, SkillGroupConfig skillGroupConfig) : base(finder, skillGroupConfig) { }

        public override GameObject Find()
        {
            // Without an ally target, picks a random entry of SimBattle's players that has at
            // least one debuff, and returns null when none qualify.
            if (cbc.target == null || cbc.target.layer != cbc.gameObject.layer)
            {
                var target = SimBattle.Instance.players.Where(x => x.GetDebuff().Count > 0);
                if (target != null && target.Count() >= 1)
                {
                    return target.ToList()[(Utility.RollIndex(0, target.Count()))].gameObject;
                }
            }
            else if (cbc.target.layer == cbc.gameObject.layer)
            {
                return cbc.target;
            }
            return null;
        }
    }
    public class LowHpRateFried : FindLogical
    {
        public LowHpRateFried(GameObject finder, SkillGroupConfig skillGroupConfig) : base(finder, skillGroupConfig) { }
        public override GameObject Find()
        {
            // Unlike the other finders, this also stores the result as the character's target, so
            // modes that keep an existing ally target, such as LowHPFriend, will reuse it.
            GameObject target = cbc.GetHpLowesetFriends().gameObject;
            cbc.SetTarget(target);
            return target;
        }
    }
    public class DeadFriend : FindLogical
    {
        public DeadFriend(GameObject finder, SkillGroupConfig skillGroupConfig) : base(finder, skillGroupConfig) { }
        public override GameObject Find()
        {
            // Keeps the current target when it is a dead ally. Otherwise it asks the character for
            // a dead ally and returns null when there is none.
            if (cbc.target != null && cbc.target.layer == cbc.gameObject.layer && cbc.target.GetComponent<CharacterBattleCtrl>().isDead)
            {
                return cbc.target;
            }
            var deadFriend = cbc.GetDeadFriend();
            if (deadFriend != null)
            {
                return deadFriend.gameObject;
            }
            else
            {
                return null;
            }
        }
    }
}
