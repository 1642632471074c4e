using System.Collections.Generic;
using Common;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// Reports window settings: the chosen tab and player or alias, and per report (cash and
    /// tournament apart) its date range and filters state.
    /// </summary>
    [ProtoContract]
    [Config]
    public class ConfigReports : SingleFileObject<ConfigReports>
    {
        [ProtoMember(1)]
        public bool IsCashReportsSelected = true;

        [ProtoMember(2)]
        public string LastSelectedPlayerNickname;

        [ProtoMember(6)]
        public Rooms LastSelectedPlayerRoom;

        [ProtoMember(3)]
        public int LastSelectedAliasId;

        [ProtoMember(4)]
        public Dictionary<int, ReportDateRange> DateRanges = new Dictionary<int, ReportDateRange>();

        [ProtoMember(5)]
        public Dictionary<int, ReportFiltersStateInfo> LastFiltersInfos = new Dictionary<int, ReportFiltersStateInfo>();

        /// <summary>
        /// Null when an alias or nobody was chosen last.
        /// </summary>
        public NicknameRoom? LastSelectedPlayer
        {
            get => LastSelectedPlayerNickname == null ? (NicknameRoom?)null : new NicknameRoom { Nickname = LastSelectedPlayerNickname, Room = LastSelectedPlayerRoom };
            set
            {
                LastSelectedPlayerNickname = value?.Nickname;
                LastSelectedPlayerRoom = value?.Room ?? default(Rooms);
            }
        }

        static ConfigReports _instance;

        public static ConfigReports I => _instance ?? (_instance = new ConfigReports().Load());

        /// <summary>
        /// A report without a saved range covers all time; like a range the dialog gives, it ends
        /// now, which the dialog's typed dates start from.
        /// </summary>
        public ReportDateRange GetDateRange(ReportTypes type, bool isTourney)
        {
            return DateRanges.TryGetValue(Key(type, isTourney), out var range) ? range : new ReportDateRange { AllTime = true, DateEnds = System.DateTime.Now };
        }

        public void SetDateRange(ReportTypes type, ReportDateRange range, bool isTourney)
        {
            DateRanges[Key(type, isTourney)] = range;
        }

        public ReportFiltersStateInfo GetLastFiltersInfo(ReportTypes type, bool isTourney)
        {
            return LastFiltersInfos.TryGetValue(Key(type, isTourney), out var info) ? info : null;
        }

        public void SetLastFiltersInfo(ReportTypes type, bool isTourney, ReportFiltersStateInfo info)
        {
            LastFiltersInfos[Key(type, isTourney)] = info;
        }

        private static int Key(ReportTypes type, bool isTourney)
        {
            return (int)type * 2 + (isTourney ? 1 : 0);
        }
    }
}
