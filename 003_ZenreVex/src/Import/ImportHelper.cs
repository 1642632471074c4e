using System;
using System.Collections.Generic;
using System.Threading;

namespace ZenreVex.Import
{
    /// <summary>
    /// Runs a manual light import on the calling thread and reports it to the observer, which is
    /// told of the end by LightManualImportHelper.Dispose.
    /// </summary>
    public static class ImportHelper
    {
        /// <summary>
        /// The app user id saved with manually imported hands and summaries.
        /// </summary>
        public const int ManualImportAppUserId = 0;

        public static int ImportLightFromFiles(IEnumerable<string> files, CancellationToken cancellationToken, LightImportObserver observer, DateTime minDatePlayed)
        {
            using (var helper = new LightManualImportHelper(observer, minDatePlayed, ManualImportAppUserId, cancellationToken))
            {
                return helper.ImportFromFiles(files);
            }
        }

        public static int ImportLightFromHh(IEnumerable<string> handHistories, CancellationToken cancellationToken, LightImportObserver observer, DateTime minDatePlayed)
        {
            using (var helper = new LightManualImportHelper(observer, minDatePlayed, ManualImportAppUserId, cancellationToken))
            {
                return helper.ImportFromHandHistory(handHistories);
            }
        }
    }
}
