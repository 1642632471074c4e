using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// The imported hands whose statistics are not built yet.
    /// </summary>
    public interface IUnbuiltHandsProvider
    {
        int GetUnbuiltHandsCount();

        /// <summary>
        /// Counts only hands played on or after minDatePlayed (and hands with no date).
        /// </summary>
        int GetUnbuiltHandsCount(DateTime minDatePlayed);

        /// <summary>
        /// In the order imported, parsed and processed, with IdInDatabase set.
        /// </summary>
        IEnumerable<Hand> GetUnbuiltHands();

        IEnumerable<Hand> GetUnbuiltHands(DateTime minDatePlayed);

        bool HasUnbuiltHands();

        bool HasBuiltHands();

        /// <summary>
        /// Marks the hands with these ids as built.
        /// </summary>
        void MarkHandsBuilt(List<int> handIds);
    }
}
