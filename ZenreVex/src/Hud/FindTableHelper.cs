/*
 * Finds the window handle of the poker table a hand was played at by searching windows through
 * WinApiHelper with a title test, first by the room's own window class and then by fallback
 * classes or by any class. IsTableMatch is the title test: the title must contain the hand's table
 * name, and titles where a table number follows the name are rejected so that one table is not
 * taken for a numbered sibling.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public class FindTableHelper : IFindTable
    {
        public IntPtr FindTable(Hand hand)
        {
            IntPtr result = IntPtr.Zero;

            switch (hand.Room)
            {
                // Pacific tries the room's class, then the "Qt5QWindowIcon" class, then any class
                // if converted-history HUDs are enabled, stopping at the first handle that is not
                // zero.
                case Rooms.Pacific:
                    result = WinApiHelper.FindTablePacific(x => IsTableMatch(hand.TableName, hand.Room, x), hand.Room.GetClassName());

                    if (result == IntPtr.Zero)
                        result = WinApiHelper.FindTablePacific(x => IsTableMatch(hand.TableName, hand.Room, x), "Qt5QWindowIcon");

                    if (ConfigHudGeneral.I.EnableHudBasedOnConvertedHh && result == IntPtr.Zero)
                        result = WinApiHelper.FindTable(x => IsTableMatch(hand.TableName, hand.Room, x), null);
                    break;

                default:
                    result = WinApiHelper.FindTable(x => IsTableMatch(hand.TableName, hand.Room, x), hand.Room.GetClassName());
                    // A match on the room's class ends the search, so the fallbacks below only run
                    // when it found nothing.
                    if (result != IntPtr.Zero)
                        return result;

                    // At most one of these two room checks applies, and either one can still leave
                    // result as zero for the config fallback below.
                    if (hand.Room == Rooms.WinningPokerNetwork)
                        result = WinApiHelper.FindTable(x => IsTableMatch(hand.TableName, hand.Room, x), null);

                    if (hand.Room == Rooms.IPoker)
                        result = WinApiHelper.FindTable(x => IsTableMatch(hand.TableName, hand.Room, x), "Qt5QWindowIcon");

                    if (ConfigHudGeneral.I.EnableHudBasedOnConvertedHh && result == IntPtr.Zero)
                        result = WinApiHelper.FindTable(x => IsTableMatch(hand.TableName, hand.Room, x), null);
                    break;
            }

            return result;
        }

        /// <summary>
        /// A title matches when it contains the table name and no table number follows it.
        /// PokerStars titles are accepted on the name alone.
        /// </summary>
        public bool IsTableMatch(string tableName, Rooms room, string tableTitle)
        {
            var indexOfTableName = tableTitle.IndexOf(tableName, StringComparison.Ordinal);
            if (indexOfTableName == -1)
                return false;

            if (room == Rooms.PokerStars)
                return true;

            var readerAtTableNamePos = new ParseAndProcess.Parsers.StringReader(tableTitle);
            readerAtTableNamePos.SkipTo(indexOfTableName + tableName.Length);

            // If an integer can be read straight after the name, the title is for another table:
            // name "Table 1" inside "Table 12" leaves "2", so it is rejected.
            var numberOfTableInTitle = readerAtTableNamePos.ReadIntFromCurrent(true);
            if (numberOfTableInTitle.HasValue)
                return false;

            // A name that already ends in digits needs no further check, since the
            // space-and-number case below is for names without their own number.
            if (tableName.EndsWithInteger())
                return true;

            // The search starts again at the end of the name, on a fresh reader over the title.
            readerAtTableNamePos = new ParseAndProcess.Parsers.StringReader(tableTitle).SkipTo(indexOfTableName + tableName.Length);
            if (readerAtTableNamePos.Current == ' ')
            {
                var tableNumber = readerAtTableNamePos.Skip(1).ReadIntFromCurrent(true); //пробуем найти номер стола следом за пробелом
                // A null number fails this lifted comparison, so only a number under 100 rejects:
                // name "Oslo" with title "Oslo 3" gives false, while "Oslo 250" falls through to
                // true.
                if (tableNumber < 100)
                {
                    if (tableNumber.HasValue)
                        return false;
                }
            }

            return true;
        }
    }
}
