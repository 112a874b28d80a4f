using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Faults seen giving wrong results, each through the job where it was seen.
public class FaultTests
{
    [Fact]
    public void Auto_place_on_the_placement_screen_moves_the_heroes()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            var hero = battle.players[0].transform;
            var spawned = hero.position;
            UnityEngine.Object.FindObjectOfType<PickSystem>().autoMapping.onClick.Invoke();
            Assert.NotEqual(spawned, hero.position);
            Assert.Empty(BattleTests.Exceptions);
        }
        finally { GameHost.Reset(); }
    }
}
