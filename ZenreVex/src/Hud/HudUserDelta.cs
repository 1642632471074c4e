/*
 * Stores a user's drag offset for one HUD element as a protobuf record keyed by room, game type,
 * table size, seat, element id and the replayer and shown-cards flags, and matches saved offsets
 * against lookup keys built as HudDeltaParams.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ProtoBuf;
namespace ZenreVex.Hud
{
	[ProtoContract]
	public class HudUserDelta
	{
		[ProtoMember(1)]
		public Poker.Rooms Room;
		[ProtoMember(2)]
		public Poker.GameType GameType;
		[ProtoMember(3)]
		public int TableSize;
		[ProtoMember(4)]
		public int SeatNmb;
		/// <summary>
		/// Point carries no protobuf attribute of its own; it is saved through SavedDelta under tag
		/// 5 instead.
		/// </summary>
		public Point Delta;
		[ProtoMember(6)]
		public Guid ElementGuid;
		[ProtoMember(7)]
		public bool IsReplayer;
		[ProtoMember(8)]
		public bool IsShownCards;

		/// <summary>
		/// Delta as saved: x, then y.
		/// </summary>
		[ProtoMember(5, OverwriteList = true)]
		private double[] SavedDelta
		{
			// With OverwriteList, a loaded array replaces the getter's array rather than extending
			// it, so the setter gets exactly the saved X and Y.
			get { return new[] { Delta.X, Delta.Y }; }
			set { Delta = new Point(value[0], value[1]); }
		}
		/// <summary>
		/// All six key fields must match first. When replayer-to-real-game HUD sync is on, only
		/// non-replayer offsets match, whatever pars.IsReplayer is; for example, a saved real-table
		/// offset serves a replayer lookup. Otherwise the replayer flags must be equal.
		/// </summary>
		public bool Hits(HudDeltaParams pars)
		{
			bool hits = Room == pars.Room && TableSize == pars.TableSize && EqualityComparer<Poker.GameType>.Default.Equals(GameType, pars.GameType) && SeatNmb == pars.SeatNmb && ElementGuid.Equals(pars.ElementGuid) && pars.IsShownCards == IsShownCards;

            if (Config.ConfigReplayer.I.SynscronizeHUDWithRealGame)
            {
                if (!hits)
                {
                    return false;
                }

                return !IsReplayer;
            }

            if (!hits)
            {
                return false;
            }

			return IsReplayer == pars.IsReplayer;
		}
	}
	public struct HudDeltaParams
	{
		public Poker.Rooms Room;
		public int TableSize;
		public Poker.GameType GameType;
		public int SeatNmb;
		public Guid ElementGuid;
		public bool IsReplayer;
		public bool IsShownCards;


		public HudDeltaParams(Poker.Rooms room, int tableSize, Poker.GameType gameType, int seatNmb, Guid elementGuid, bool isReplayer, bool isShownCards = false)
		{
			Room = room;
			TableSize = tableSize;
			GameType = gameType;
			SeatNmb = seatNmb;
			ElementGuid = elementGuid;
			IsReplayer = isReplayer;
            IsShownCards = isShownCards;
		}

        /// <summary>
        /// Compares the same six keys that Hits checks first, leaving out IsReplayer.
        /// </summary>
        public bool EqualsIgnoringIsReplayer(HudDeltaParams other)
        {
            return
                Room == other.Room
                && TableSize == other.TableSize
                && GameType == other.GameType
                && SeatNmb == other.SeatNmb
                && ElementGuid == other.ElementGuid
                && IsShownCards == other.IsShownCards;
        }
	}
}
