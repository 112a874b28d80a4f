/*
 * Checks the Lua bridge from two sides: ConditionMgr evaluates condition strings against live game
 * data, and BagItemInterator uses bag props that resolve either to a Lua function or to a skill
 * command. Each test calls Boot, which boots to login, loads game data and collects logged errors,
 * and calls GameHost.Reset in finally so shared static state does not carry into the next test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The data's conditions run as Lua over C# values (ConditionMgr), and a prop's skill is a global Lua function
// that the game fetches by the prop's skillname (LuaSumlator.GetFunction).
public class LuaTests
{
    [Fact]
    public void A_condition_over_a_CS_value_is_true_or_false_as_the_expression_says_and_an_empty_one_is_true()
    {
        try
        {
            Boot();
            FacadeMgr.gameData.money.Value = 150;
            // With money at 150 both bounds hold and the check is true; at 50 the lower bound
            // fails.
            const string rich = "CS.FacadeMgr.gameData.money.Value >= 100 and CS.FacadeMgr.gameData.money.Value < 200";

            Assert.True(ConditionMgr.CheckCondition(rich));
            FacadeMgr.gameData.money.Value = 50;
            Assert.False(ConditionMgr.CheckCondition(rich));
            Assert.True(ConditionMgr.CheckCondition(""));
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Using_a_map_prop_runs_its_Lua_skill_function_or_its_skill_command_with_the_prop_and_uses_one_up()
    {
        try
        {
            var errors = Boot();
            var gd = FacadeMgr.gameData;
            var pouch = new EquipData { id = gd.GetPropId(), propId = "5401", num = 2 };
            var purse = new EquipData { id = gd.GetPropId(), propId = "5402", num = 1 };
            gd.AddEquip(pouch);
            gd.AddEquip(purse);
            gd.money.Value = 10;

            // Money goes from 10 to 35 and the pouch count from 2 to 1, so one use adds 25 and
            // consumes one item.
            BagItemInterator.TriggerButtonLogical(pouch);
            Assert.Equal(35, gd.money.Value);
            Assert.Equal(1, pouch.num);
            // The purse's skillname resolves to no Lua function, so its use takes the command
            // path. That path adds 40 (35 to 75) and, because the count was 1, removes the purse
            // from props.
            Assert.Null(LuaSumlator.GetFunction(purse.GetProp().skillname));
            BagItemInterator.TriggerButtonLogical(purse);

            Assert.Equal(75, gd.money.Value);
            Assert.False(gd.props.ContainsKey(purse.id));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    static List<string> Boot()
    {
        GameHost.BootToLogin();
        var errors = new List<string>();
        // Only Error and Exception entries are kept, so the final Assert.Empty ignores warnings
        // and plain logs.
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
        };
        FacadeMgr.Instance.LoadGameData();
        return errors;
    }
}
