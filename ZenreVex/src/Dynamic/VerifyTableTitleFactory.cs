/*
 * Gives each caller a new VerifyTableTitleGeneric backed by its own TableTitleDataHelperGeneric,
 * whatever the room.
 */
using ZenreVex.Dynamic.Implementations.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Dynamic
{
    public static class VerifyTableTitleFactory
    {
        public static IVerifyTableTitle GetVerifyTableTitle(Rooms room)
        {
            return new VerifyTableTitleGeneric(new TableTitleDataHelperGeneric());
        }
    }
}
