using Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Sessions window settings: the player or alias chosen last, the date range and whether
    /// tournament sessions are shown.
    /// </summary>
    [ProtoContract]
    [Config]
    public class ConfigSessions : SingleFileObject<ConfigSessions>
    {
        [ProtoMember(1)]
        public string LastSelectedPlayerNickname;

        [ProtoMember(2)]
        public Rooms LastSelectedPlayerRoom;

        [ProtoMember(3)]
        public int LastSelectedAliasId;

        [ProtoMember(4)]
        private ReportDateRange dateRange;

        [ProtoMember(5)]
        public bool IsTourniesSessionsSelected;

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

        /// <summary>
        /// All time until now, until a range is saved.
        /// </summary>
        public ReportDateRange DateRange
        {
            get => dateRange ?? new ReportDateRange { AllTime = true, DateEnds = System.DateTime.Now };
            set => dateRange = value;
        }

        static ConfigSessions _instance;

        public static ConfigSessions I => _instance ?? (_instance = new ConfigSessions().Load());
    }
}
