/*
 * Packs one player's view of one poker hand into a compact protobuf-serialized struct for reports
 * and filtering. FromHand builds it from a parsed Hand, the player and a base-stats repository.
 * Cash amounts become integer cents; tournament amounts stay as chips. Most flags and small enums
 * live in two long bitfields, BitData for table and game attributes and FilterData for query
 * filters, and properties read and write their bit ranges through BitHelper. Records sort by date,
 * then hand id, and DollarToUnits converts an amount into a chosen unit.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The ProtoMember numbers are protobuf wire tags, so renumbering or reusing one would misread
    /// records already serialized. The computed properties below carry no ProtoMember and exist
    /// only as views over these fields.
    /// </summary>
    [ProtoContract]
    public struct ReportHandData : IComparable<ReportHandData>
    {
        [ProtoMember(1)] public DateTime Date;
        [ProtoMember(2)] public int HandId;
        /// <summary>
        /// For faster processing in cents
        /// </summary>
        [ProtoMember(3)] public int AmountWon;
        /// <summary>
        /// For faster processing in cents
        /// </summary>
        [ProtoMember(4)] public int AllInEvDiff;
        /// <summary>
        /// FromHand fills this from the table name's GetHashCode, so it can tell tables apart but
        /// cannot give back the name.
        /// </summary>
        [ProtoMember(5)] public int TableNameMask;
        /// <summary>
        /// For faster processing in cents
        /// </summary>
        [ProtoMember(6)] public int BBAmount;
        /// <summary>
        /// For faster processing in cents
        /// </summary>
        [ProtoMember(7)] public int InitialStackSize;
        /// <summary>
        /// Highest base-stats VPIP among the non-regular opponents, with the fraction cut off by
        /// the byte cast. It stays 0 when none of them had stats.
        /// </summary>
        [ProtoMember(8)] public byte MaxFishVpip;
        [ProtoMember(9)] public long BitData; //0:IsZoom, 1:IsCap, 2:IsLimit, 3-13:FishPositions, 14-17:Position, 18-21:room, 22-24:table size, 25-27:initial players count, 28:went to sd, 29:IsTourney, 30:IsPotlimit, 31-33:Currency, 34:TableSize10, 35:InitialPlayersOnTable10, 36:isOmaha, 37-43:ConverterRoomId, 44:HasStraddle
        [ProtoMember(10)] public long TournamentId;
        /// <summary>
        /// Layout, matching the properties below: 0-4 preflop row, 5-10 flop row, 11-16 turn row,
        /// 17-22 river row, 23-38 hole-cards cell, 39-40 last street, 41 all-in flag, 42-43 all-in
        /// street, 44 in position, 45 out of position, 46 won, 47-50 preflop facing, 51-52 players
        /// on flop, 53 blinds out of queue, 54-57 first raiser.
        /// </summary>
        [ProtoMember(11)] public long FilterData;//Additional data for query
        /// <summary>
        /// FromHand always stores 0 here for tournament hands.
        /// </summary>
        [ProtoMember(12)] public int RakePaid; //In cents
		
		public bool IsZoom
		{
			get { return Common.BitHelper.GetBoolFromBits(BitData, 0); }
			set { BitData = Common.BitHelper.SetBool(BitData, 0, value); }
		}

		public bool IsCap
		{
			get { return Common.BitHelper.GetBoolFromBits(BitData, 1); }
			set { BitData = Common.BitHelper.SetBool(BitData, 1, value); }
		}

		public bool IsLimit
		{
			get { return Common.BitHelper.GetBoolFromBits(BitData, 2); }
			set { BitData = Common.BitHelper.SetBool(BitData, 2, value); }
		}

	    /// <summary>
	    /// Derived from the FishPositions flags rather than stored, so it changes whenever
	    /// FishPositions is rewritten.
	    /// </summary>
	    public int FishCount => Common.BitHelper.GetBitsCount((int) FishPositions, true);

	    public Positions FishPositions
	    {
		    // Eleven bits from bit 3 hold the Positions flags of every fish opponent OR-ed
		    // together.
		    get { return (Positions) Common.BitHelper.GetBits(BitData, 11, 3); }
		    set { BitData = Common.BitHelper.SetBits(BitData, (int) value, 11, 3); }
	    }

        public Positions Position
        {
            // Only the bit index of a single Positions flag is stored, in four bits. For example,
            // a flag value of 16 is stored as 4 and read back as 1 << 4 = 16.
            get { return (Positions) (1 << (int) Common.BitHelper.GetBits(BitData, 4, 14)); }
            set { BitData = Common.BitHelper.SetBits(BitData, (long) Math.Log((int) value, 2), 4, 14); }
        }

	    public int TableSize
	    {
		    // Three bits hold sizes 2 to 9 as size minus 2, so 6 is stored as 4 and read back as
		    // 6. Size 10 does not fit and is marked by bit 34 instead.
		    get
		    {
			    if (Common.BitHelper.GetBoolFromBits(BitData, 34))
				    return 10;

			    return (int) Common.BitHelper.GetBits(BitData, 3, 22) + 2;
		    }
		    set
			{
				if (value == 10)
				    BitData = Common.BitHelper.SetBool(BitData, 34, true);
			    else
				    BitData = Common.BitHelper.SetBits(BitData, value - 2, 3, 22);
		    }
	    }

		public int InitialPlayersCount
	    {
		    // Same scheme as TableSize, using bits 25-27 and the bit-35 flag for ten players.
		    get
		    {
			    if (Common.BitHelper.GetBoolFromBits(BitData, 35))
				    return 10;

			    return (int) Common.BitHelper.GetBits(BitData, 3, 25) + 2;
		    }
		    set
		    {
				if (value == 10)
				    BitData = Common.BitHelper.SetBool(BitData, 35, true);
			    else
				    BitData = Common.BitHelper.SetBits(BitData, value - 2, 3, 25);
		    }
	    }

	    /// <summary>
	    /// Went to showdown
	    /// </summary>
	    public bool WentToSd
	    {
			get { return Common.BitHelper.GetBoolFromBits(BitData, 28); }
			set { BitData = Common.BitHelper.SetBool(BitData, 28, value); }
	    }

	    public bool IsTourney
	    {
			get { return Common.BitHelper.GetBoolFromBits(BitData, 29); }
			set { BitData = Common.BitHelper.SetBool(BitData, 29, value); }
	    }

	    public bool IsPotLimit
	    {
			get { return Common.BitHelper.GetBoolFromBits(BitData, 30); }
			set { BitData = Common.BitHelper.SetBool(BitData, 30, value); }
	    }

	    public Currencies Currency
	    {
		    // FromHand sets this only for cash hands, so tournament records read the zero value.
		    get { return (Currencies) Common.BitHelper.GetBits(BitData, 3, 31); }
		    set { BitData = Common.BitHelper.SetBits(BitData, (int) value, 3, 31); }
	    }

	    public bool IsOmaha
	    {
		    get { return Common.BitHelper.GetBoolFromBits(BitData, 36); }
		    set { BitData = Common.BitHelper.SetBool(BitData, 36, value); }
	    }

		/// <summary>
		/// If 0, this field is not filled yet, you must use Room property to get room id
		/// </summary>
		public int ConverterRoomId
	    {
		    get { return (int) Common.BitHelper.GetBits(BitData, 7, 37); }
		    set { BitData = Common.BitHelper.SetBits(BitData, (int) value, 7, 37); }
	    }

		public Rooms Room
		{
		    get
		    {
			    // A non-zero seven-bit id at bit 37 wins. When it is 0, the room comes from the
			    // older four-bit field at bit 18. The setter writes only the seven-bit field, so
			    // setting a zero room makes the getter fall back to the old bits.
			    var converterRoomId = Common.BitHelper.GetBits(BitData, 7, 37);

			    if (converterRoomId == 0)
				    return (Rooms)Common.BitHelper.GetBits(BitData, 4, 18);
			    else
				    return (Rooms)converterRoomId;
		    }
			set { BitData = Common.BitHelper.SetBits(BitData, (long) value, 7, 37); }
		}

	    public bool HasStraddle
		{
			get { return Common.BitHelper.GetBoolFromBits(BitData, 44); }
			set { BitData = Common.BitHelper.SetBool(BitData, 44, value); }
		}

	    /// <summary>
	    /// Tournament blinds are already chips, while cash blinds are cents, so 50 becomes 0.5.
	    /// </summary>
	    public double BbAmountInDollarsOrChips => IsTourney ? BBAmount : (BBAmount / 100d);

	    /// <summary>
	    /// Both values are in the same unit (cents or chips), so the ratio is in big blinds. For
	    /// example, 250 won at a 50 blind gives 5. With BBAmount 0, double division yields infinity
	    /// or NaN rather than throwing.
	    /// </summary>
	    public double AmountWonInBb => ((double) AmountWon / (double) BBAmount);

	    public bool IsRegularTable => !IsCap && !IsZoom;

	    public PreflopActionRows PreflopActionRow
        {
            get { return (PreflopActionRows) Common.BitHelper.GetBits(FilterData, 5, 0); }
            set { FilterData = Common.BitHelper.SetBits(FilterData, (int) value, 5, 0); }
        }

        public PostflopActionRows FlopActionRow
        {
            get { return (PostflopActionRows) Common.BitHelper.GetBits(FilterData, 6, 5); }
            set { FilterData = Common.BitHelper.SetBits(FilterData, (int) value, 6, 5); }
        }

        public PostflopActionRows TurnActionRow
        {
            get { return (PostflopActionRows) Common.BitHelper.GetBits(FilterData, 6, 11); }
            set { FilterData = Common.BitHelper.SetBits(FilterData, (int) value, 6, 11); }
        }

        public PostflopActionRows RiverActionRow
        {
            get { return (PostflopActionRows) Common.BitHelper.GetBits(FilterData, 6, 17); }
            set { FilterData = Common.BitHelper.SetBits(FilterData, (int) value, 6, 17); }
        }

        /// <summary>
        /// From 0 to 169
        /// </summary>
        public int? HoleCardsCellNmb
        {
            get
            {
                // Sixteen bits at bit 23, with 255 reserved to mean no known hole cards; the
                // setter writes 255 for null.
                int val = (int) Common.BitHelper.GetBits(FilterData, 16, 23);

                return val == 255 ? default(int?) : val;
            }
            set { FilterData = Common.BitHelper.SetBits(FilterData, value ?? 255, 16, 23); }
        }

        public Streets LastStreet
        {
            get
            {
                // Two bits at bit 39 hold the street value minus 2, with 0 kept for the default
                // street. An underlying value of 4 is stored as 2 and read back as 2 + 2 = 4.
                long val = Common.BitHelper.GetBits(FilterData, 2, 39);

                return (Streets) (val == 0 ? 0 : val + 2);
            }
            set
            {
                if (value == default(Streets))
                    FilterData = Common.BitHelper.SetBits(FilterData, 0, 2, 39);
                else
                    FilterData = Common.BitHelper.SetBits(FilterData, (int) value - 2, 2, 39);
            }
        }

        public Streets? AllInStreet
        {
            get
            {
                // Bit 41 marks that an all-in street is present. Clearing it, as the null setter
                // does with three bits from 41, also zeroes the street bits at 42-43.
                if (!Common.BitHelper.GetBoolFromBits(FilterData, 41))
                    return null;

                long val = Common.BitHelper.GetBits(FilterData, 2, 42);

                return (Streets) (val == 0 ? 0 : val + 2);
            }
            set
            {
                if (value == null)
                    FilterData = Common.BitHelper.SetBits(FilterData, 0, 3, 41);
                else
                {
                    FilterData = Common.BitHelper.SetBool(FilterData, 41, true);
                    // The street is offset by 2 like LastStreet and clamped at 0 so that low
                    // values cannot go negative.
                    FilterData = Common.BitHelper.SetBits(FilterData, Math.Max(0, (int) value - 2), 2, 42);
                }
            }
        }

        public bool IsInPositionFlop
        {
            get { return Common.BitHelper.GetBoolFromBits(FilterData, 44); }
            set { FilterData = Common.BitHelper.SetBool(FilterData, 44, value); }
        }

        public bool IsOutOfPositionFlop
        {
            get { return Common.BitHelper.GetBoolFromBits(FilterData, 45); }
            set { FilterData = Common.BitHelper.SetBool(FilterData, 45, value); }
        }

        public bool WonHand
        {
            get { return Common.BitHelper.GetBoolFromBits(FilterData, 46); }
            set { FilterData = Common.BitHelper.SetBool(FilterData, 46, value); }
        }

        public PreflopActionFacing PreflopActionFacing
        {
            get { return (PreflopActionFacing) Common.BitHelper.GetBits(FilterData, 4, 47); }
            set { FilterData = Common.BitHelper.SetBits(FilterData, (int) value, 4, 47); }
        }

        public PlayersCountOnFlop PlayersCountOnFlop
        {
            get { return (PlayersCountOnFlop) Common.BitHelper.GetBits(FilterData, 2, 51); }
            set { FilterData = Common.BitHelper.SetBits(FilterData, (int) value, 2, 51); }
        }

        public bool SomeonePostedBlindsOutOfQueue
        {
            get { return Common.BitHelper.GetBoolFromBits(FilterData, 53); }
            set { FilterData = Common.BitHelper.SetBool(FilterData, 53, value); }
        }

		public Positions? PositionOfFirstRaiser
		{
			get
			{
				long val = Common.BitHelper.GetBits(FilterData, 4, 54);

				// Four bits at bit 54 hold the flag's bit index plus one, so that 0 can mean no
				// raiser. A flag value of 8 has index 3, is stored as 4 and is read as 1 << 3 = 8.
				return val == 0 ? default(Positions?) : (Positions) (1 << ((int) val - 1));
			}
			set
			{
				if (value == null)
					FilterData = Common.BitHelper.SetBits(FilterData, 0, 4, 54);
				else
					FilterData = Common.BitHelper.SetBits(FilterData, (int) Math.Log((int) value, 2) + 1, 4, 54);
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ReportHandData FromHand(Hand hand, PlayerInHand player, int handId, Database.PlayersBaseStatsRepository baseStatsRepository)
        {
	        // Every bitfield starts at zero, so any property left unset reads as 0, false or null
	        // where the getter maps 0 that way.
	        ReportHandData ret = default(ReportHandData);

	        ret.Date = hand.DatePlayed;
            ret.HandId = handId;

			// Cash amounts are multiplied by 100 and rounded into cents, while tournament chip
			// amounts are cut to int directly. The same rule applies to rake, EV difference, blind
			// and stack below.
			ret.AmountWon = hand.IsTourney ? (int) player.AmountWonInHand : (int) (player.AmountWonInHand * 100d).Rounded();
			ret.RakePaid = hand.IsTourney ? 0 : (int) (player.RakePaid * 100d).Rounded();

			ret.AllInEvDiff = hand.IsTourney ? (int) player.AllInEvDiff : (int) (player.AllInEvDiff * 100d).Rounded();
            ret.WentToSd = player.WentToSd;
            ret.TableNameMask = hand.TableName.GetHashCode();
            ret.BBAmount = hand.IsTourney ? (int) hand.BBAmount : (int) (hand.BBAmount * 100d).Rounded();
            // The byte casts pass through the int setters, so counts above 9 other than 10 do not
            // fit the three-bit fields.
            ret.TableSize = (byte) hand.TableSize;
            ret.Room = hand.Room;
            ret.Position = player.Position;
			ret.InitialStackSize = hand.IsTourney ? (int) player.InitialStacksize : (int) (player.InitialStacksize * 100d).Rounded();
            ret.IsZoom = hand.IsZoom;
            ret.IsCap = hand.IsCap;
            ret.IsLimit = hand.IsLimit;
            ret.InitialPlayersCount = (byte) hand.Players.Count;
			
            ret.PreflopActionRow = player.PreflopActionRow;
            ret.FlopActionRow = player.FlopActionRow;
            ret.TurnActionRow = player.TurnActionRow;
            ret.RiverActionRow = player.RiverActionRow;
            ret.PreflopActionFacing = player.PreflopActionFacing;
            ret.HoleCardsCellNmb = player.PocketCards?.GetPreflopCellNmb();
            ret.LastStreet = player.LastActionStreet;
			ret.AllInStreet = player.AlmostAllinStreet;
            ret.IsInPositionFlop = player.IsInPositionFlop;
            ret.IsOutOfPositionFlop = player.IsOutOfPositionFlop;

			ret.WonHand = player.IsWinner;
            ret.PlayersCountOnFlop = PlayersCountOnFlopHelper.ToPlayersCountOnFlop(hand.GetPlayersOnStreet(Streets.Flop)?.Count ?? 0);
            ret.SomeonePostedBlindsOutOfQueue = hand.SomebodyPostedBbOutOfQueue;
			ret.PositionOfFirstRaiser = hand.PositionOfFirstRaiser;
			ret.HasStraddle = hand.HasStraddle;

	        // The tourney flag and tournament id are written only for tournaments, and the
	        // currency only for cash hands.
	        if (hand.IsTourney)
	        {
		        ret.IsTourney = true;
		        ret.TournamentId = hand.TournamentInfo.TournamentId;
	        }
			else
				ret.Currency = hand.Currency;

	        Positions fishPositions = 0;
			var maxVpip = 0d;

	        // Only non-regular players other than the configured hero count as fish. Each fish
	        // adds its position flag even when no stats are found.
	        foreach (var opponent in hand.Players.Where(x => !x.IsReg && x != hand.HeroPlayerByConfig))
	        {
		        fishPositions |= opponent.Position;

		        var baseStats = baseStatsRepository.Get(opponent.Nickname, hand.Room);
				// Missing stats are skipped, and the running maximum only moves on a strictly
				// higher VPIP.
				if (baseStats == null || baseStats.Vpip <= maxVpip)
					continue;

		        maxVpip = baseStats.Vpip;
	        }
			
	        ret.FishPositions = fishPositions;

			ret.MaxFishVpip = (byte)maxVpip;

	        return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(ReportHandData other)
        {
            // Records order by date, then by hand id.
            int ret = Date.CompareTo(other.Date);
            if (ret != 0)
                return ret;

            ret = HandId.CompareTo(other.HandId);
            if (ret != 0)
                return ret;

            return 1;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DollarToUnits(int amount, AmountUnits units)
        {
            // Dollar and chip amounts pass through unchanged. EUR and GBP are divided by the
            // configured ratios, and any other unit throws.
            if (units == AmountUnits.Dollar || units == AmountUnits.Chip)
                return amount;
            if (units == AmountUnits.EUR)
                return amount / Config.ConfigCurrencies.I.EuroToUsdRatio;
            if (units == AmountUnits.GBP)
                return amount / Config.ConfigCurrencies.I.PountToUsdRatio;

            throw new ArgumentOutOfRangeException(nameof(units));
        }
    }
}
