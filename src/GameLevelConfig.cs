/*
 * One difficulty level of the game (GameLevelSave.es3 "gameLevelDic", keyed by level): the factors
 * that scale every enemy attribute at that level.
 */
public class GameLevelConfig
{
    public Attribtues baseAtt = new Attribtues();

    public static GameLevelConfig GetLevelConfig(int level)
    {
        GameLevelConfig config;
        ConfigInfo.GameLevels.TryGetValue(level, out config);
        return config;
    }
}
