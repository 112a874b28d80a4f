/*
 * Boots the game to the Login scene through GameHost. It then checks that the facade's managers
 * are set and that the config manager is the ConfigInfo singleton. It also checks that sample rows
 * from the level, price, skill, skill-group and prop tables loaded. GameHost.Reset in finally
 * undoes the boot even when an assertion fails.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void The_first_scene_boots_through_the_splash_to_the_Login_scene_with_the_managers_and_config_tables()
    {
        try
        {
            GameHost.BootToLogin();

            Assert.NotNull(FacadeMgr.uiMgr);
            Assert.True(FacadeMgr.resMgr != null);
            Assert.True(FacadeMgr.sceneMgr != null);
            Assert.True(FacadeMgr.luaMgr != null);
            Assert.NotNull(FacadeMgr.inputMgr);
            Assert.Same(ConfigInfo.Instance, FacadeMgr.configMgr);

            // Each assertion reads one known row, so an empty or partly loaded table fails here
            // rather than later in play.
            Assert.Equal(100, ConfigInfo.CharLevelConfigs[1].nextExp);
            Assert.Equal(10, ConfigInfo.prices["ATK"].qualityBound[GameTypes.QualityType.普通].max);
            Assert.Equal("攻击不存在", ConfigInfo.GetSkillConfig("攻击不存在").Id);
            Assert.True(SkillGroupConfig.skillGroup.ContainsKey("攻击不存在"));
            // The prop reload is the last of the four; its groups are filled only by PropGroupInit.
            Assert.Equal(GameTypes.PropFuc.武器, ConfigInfo.GetRandomProp(GameTypes.PropFuc.武器, GameTypes.QualityType.普通).propfuc);
            Assert.True(ConfigInfo.Props.ContainsKey("1386"));
        }
        finally
        {
            // Reset runs in finally so a failed assertion does not leave the booted statics to the
            // next test.
            GameHost.Reset();
        }
    }
}
