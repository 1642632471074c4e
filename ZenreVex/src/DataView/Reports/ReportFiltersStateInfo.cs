using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// The filters state of one report as saved: the recent filter files, the active file and the
    /// custom filter used when no file is active.
    /// </summary>
    [ProtoContract]
    public class ReportFiltersStateInfo
    {
        [ProtoMember(1)] public List<string> LastFiltersFiles = new List<string>();
        [ProtoMember(2)] public ReportFilter CustomFilter;
        [ProtoMember(3)] public string ActiveFilterFile;
    }
}
