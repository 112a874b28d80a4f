using UnityEngine;
using Xunit;

// The C# rules a hit's HP change goes through (CharacterBattleCtrl.ChangeHp / CostLogical), on units
// of a battle entered and started as BattleTests does.
public class BattleRulesTests
{
    [Fact]
    public void Damage_goes_through_invincibility_reduction_and_shield_before_HP_and_heals_scale_with_CURE()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            var enemy = battle.enemys[0];

            enemy.isGod = 1;
            enemy.ChangeHp(100);
            Assert.Equal(300, enemy.Hp.Value);
            enemy.isGod = 0;

            enemy.DAMD = 0.95;
            enemy.ChangeHp(100);
            Assert.Equal(280, enemy.Hp.Value);
            enemy.DAMD = 0;

            enemy.AddShield(30);
            enemy.ChangeHp(50);
            Assert.Equal(0, enemy.ShieldHp.Value);
            Assert.Equal(260, enemy.Hp.Value);

            enemy.CURE = 0.5;
            enemy.ChangeHp(-20, GameTypes.HitTipType.Heal);
            Assert.Equal(270, enemy.Hp.Value);
            enemy.CURE = 1;
            enemy.ChangeHp(-100, GameTypes.HitTipType.Heal);
            Assert.Equal(300, enemy.Hp.Value);

            enemy.ChangeHp(1000);
            Assert.True(enemy.isDead);
            Assert.Equal(0, enemy.Hp.Value);
        }
        finally { GameHost.Reset(); }
    }
}
