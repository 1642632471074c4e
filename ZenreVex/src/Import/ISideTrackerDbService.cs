using System;
using System.Collections.Generic;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// Another database that hand histories are imported from.
    /// </summary>
    public interface ISideTrackerDbService
    {
        DatabaseTypes DatabaseType { get; }

        /// <summary>
        /// The text of every hand played since minDatePlayed, read as the sequence is read.
        /// </summary>
        IEnumerable<string> GetAllHands(DateTime minDatePlayed);

        /// <summary>
        /// The text of every hand stored after the hand of that id, with its id, in the order stored.
        /// </summary>
        IEnumerable<(int HandId, string Hh)> GetHandsAfter(int handId);
    }
}
