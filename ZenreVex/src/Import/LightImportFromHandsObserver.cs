/*
 * Reports import progress counted in hands, using the base class's processed, duplicate, speed and
 * completion values against the total set in HandsToImportCount.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public class LightImportFromHandsObserver : LightImportObserver
    {
        public int HandsToImportCount { get; set; }

        public override double ProgressPercents
        {
            get
            {
                // With no known total, progress jumps from 0 to 100 on completion; otherwise 250
                // of 1000 hands gives 25.
                if (HandsToImportCount <= 0)
                {
                    return IsCompleted ? 100 : 0;
                }
                
                return HandsProcessedCount * 100.0 / HandsToImportCount;
            }
        }

        public override string ProgressDetails
        {
            get
            {
                // Without a total, only the processed count is shown; the duplicates part appears
                // only when there are duplicates.
                return HandsToImportCount > 0
                    ? $"{HandsProcessedCount}/{HandsToImportCount} {Properties.MainWindow.Hands}, {Speed.Rounded()} {Properties.MainWindow.HandsPerSecond}{(DuplicatesCount > 0 ? ", " + DuplicatesCount + " " + Properties.MainWindow.Duplicates : null)}"
                    :
                    $"{HandsProcessedCount} {Properties.MainWindow.Hands},{Speed.Rounded()} {Properties.MainWindow.HandsPerSecond}{(DuplicatesCount > 0 ? ", " + DuplicatesCount + " " + Properties.MainWindow.Duplicates : null)}";
            }
        }
    }
}
