using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// What a report was built for and how the build went: the report's settings, the player and
    /// hand counts and when it was built; large results also list the large objects holding their
    /// data.
    /// </summary>
    [ProtoContract]
    public class RangeReportResultHeader
    {
        [ProtoMember(1)]
        public RangeReport Report;

        [ProtoMember(2)]
        public int PlayersFound;

        [ProtoMember(3)]
        public int PlayersProcessed;

        [ProtoMember(4)]
        public int PlayersLoaded;

        [ProtoMember(5)]
        public int HandsProcessed;

        [ProtoMember(6)]
        public DateTime DateBuilt;

        [ProtoMember(7)]
        public bool IsSavedAsLargeObjects;

        [ProtoMember(8)]
        public List<uint> LargeObjectIds;

        /// <summary>
        /// Used by protobuf-net when loading.
        /// </summary>
        private RangeReportResultHeader()
        {
        }

        public RangeReportResultHeader(RangeReport report, int playersFound, int playersProcessed, int playersLoaded, int handsProcessed, DateTime dateBuilt)
        {
            Report = report;
            PlayersFound = playersFound;
            PlayersProcessed = playersProcessed;
            PlayersLoaded = playersLoaded;
            HandsProcessed = handsProcessed;
            DateBuilt = dateBuilt;
        }

        /// <summary>
        /// Forgets how the build went: the counts and the build date. The report's settings and
        /// where its data is stored stay.
        /// </summary>
        public void ClearData()
        {
            PlayersFound = 0;
            PlayersProcessed = 0;
            PlayersLoaded = 0;
            HandsProcessed = 0;
            DateBuilt = default(DateTime);
        }
    }
}
