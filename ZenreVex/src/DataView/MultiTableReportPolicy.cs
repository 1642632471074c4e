using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

namespace ZenreVex.DataView;

/// <summary>
/// Groups report hands by the number of tables the player had open: those with a hand within
/// MaxPauseAtTable before this one, this table included. Hands must come in date order, so a new
/// instance serves each pass.
/// </summary>
public class MultiTableReportPolicy : IReportGroupPolicy
{
    private static readonly TimeSpan MaxPauseAtTable = TimeSpan.FromMinutes(5);

    private readonly Dictionary<int, DateTime> lastHandDates = new Dictionary<int, DateTime>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetGroup(ReportHandData reportHandData)
    {
        lastHandDates[reportHandData.TableNameMask] = reportHandData.Date;
        foreach (var table in lastHandDates.Where(x => reportHandData.Date - x.Value > MaxPauseAtTable).Select(x => x.Key).ToList())
        {
            lastHandDates.Remove(table);
        }

        return lastHandDates.Count;
    }
}
