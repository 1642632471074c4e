/*
 * Gives each caller its own new TableTitleDataHelperGeneric, the same type for every room.
 */
using ZenreVex.Dynamic.Implementations.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Dynamic
{
    public static class TableTitleDataHelperFactory
    {
        public static ITableTitleDataHelper GeTableTitleDataHelper(Rooms room)
        {
            return new TableTitleDataHelperGeneric();
        }
    }
}
