/*
 * Protobuf-serialized per-room settings, including a list of preferred seats by table size, plus
 * the lookup that picks a seat for a given table size.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Common;

namespace ZenreVex.Config
{
    [ProtoBuf.ProtoContract]
    [ViewModel(typeof(PreferedSeatOptionViewModel))]
    public class PreferedSeatOption
    {
        public PreferedSeatOption() { }
        #region Properties

        [ProtoBuf.ProtoMember(1)]
        public int TableSize;

        [ProtoBuf.ProtoMember(2)]
        public int PreferedSeat;

        #endregion
    }
    [ProtoBuf.ProtoContract]
    public class RoomOptions
    {
        #region Properties
        [ProtoBuf.ProtoMember(1)]
        public ZenreVex.Poker.Rooms Room;

        [ProtoBuf.ProtoMember(2)]
        public string HeroName;

        [ProtoBuf.ProtoMember(3)]
        public System.Collections.Generic.List<PreferedSeatOption> SeatOptions;

        [ProtoBuf.ProtoMember(4)]
        public int? CustomTimeZoneShiftHrs;

        [ProtoBuf.ProtoMember(5)]
        public string LiveHandsSavingDirectory;

        #endregion
        
        /// <summary>
        /// An exact TableSize match wins; otherwise the option with the smallest absolute size
        /// difference is used. Example: options for 6 and 9 seats with tableSize 8 give distances 2
        /// and 1, so the seat of the 9-seat option is returned. SeatOptions must not be null.
        /// </summary>
        public int GetPreferedSeat(int tableSize)
        {
            var option = SeatOptions.FirstOrDefault(x => x.TableSize == tableSize);
            if (option == null)
                option = SeatOptions.WithMinValue(x => Math.Abs(x.TableSize - tableSize));

            return option.PreferedSeat;
        }
    }
}
