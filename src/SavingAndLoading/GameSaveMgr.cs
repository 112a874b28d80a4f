/*
 * The save calls as the save screens name them (SavingAndLoading.GameSaveMgr); each passes on to
 * the game's GameSaveMgr.
 */
namespace SavingAndLoading
{
    public static class GameSaveMgr
    {
        public static void SaveGame()
        {
            global::GameSaveMgr.SaveGame();
        }

        public static void SaveFinishGame()
        {
            global::GameSaveMgr.SaveFinishGame();
        }
    }
}
