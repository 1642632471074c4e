/*
 * One row of a winnings report: a title of any type, its winnings totals and a list of hand data.
 */
using ZenreVex.DataModel;
using ZenreVex.DataView.Reports;
using System.Collections.Generic;

namespace ZenreVex.DataView
{
	public class WinningsReportRow
	{
	    public object Title { get; set; }
	    public WinningsData WinningsData { get; set; }
		public List<ReportHandData> ReportHandDatas { get; set; }
	}
}
