/*
 * Sorts import file paths so that tournament summary files come after every other file. Within
 * each group, paths are ordered by ordinal comparison.
 */
namespace ZenreVex.Import.AutoImport
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using global::Common;
    using ParseAndProcess.Helpers;

    public class AutoImportFilesSorter : IComparer<string>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(string x, string y)
        {
            var xHasPrefix = TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(x));
            var yHasPrefix = TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(y));
            // Only a mixed pair reaches this branch, and the summary file sorts later whatever its
            // name.
            if (xHasPrefix != yHasPrefix)
            {
                if (xHasPrefix)
                    return 1;
                return -1;
            }
            // Ordinal comparison is case-sensitive and ignores culture, so the order is the same
            // on every machine.
            return string.CompareOrdinal(x, y);
        }
    }
}
