/*
 * The GameTypes names that files importing `using static Mgr.GameTypes;` use unqualified. Each is a
 * constant of the global GameTypes enum of the same name, so it compares and switches with it.
 */
namespace Mgr
{
    public static class GameTypes
    {
        public static class PropFuc
        {
            public const global::GameTypes.PropFuc 神器 = global::GameTypes.PropFuc.神器;
        }

        public static class CurrencyType
        {
            public const global::GameTypes.CurrencyType StarCoin = global::GameTypes.CurrencyType.StarCoin;
        }
    }
}
