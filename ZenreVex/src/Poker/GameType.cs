/*
 * Describes a class of poker games as independent flags plus three ranges, and matches it two
 * ways. Hits tests one Hand against each restriction that is switched on, and IsSubtypeOf tests
 * whether this description is at least as narrow as another. In both, a false flag imposes nothing
 * and only true flags filter. The stored flags and ranges carry protobuf-net tags, so those
 * numbers form the stored format.
 */
using System.Runtime.CompilerServices;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ProtoBuf;

namespace ZenreVex.Poker
{
	[ProtoContract]
	public class GameType: System.IEquatable<GameType>
	{
		private bool isHoldem;
		private bool isOmaha;
		private bool isNoLimit;
		private bool isPotLimit;
		private bool isLimit;
		private bool isCash;
		private bool isTourney;
		private bool isZoom;
		private bool isCap;
		private Range playersInHandRange;
		private Range bbAmountRange;
		/// <summary>
		/// Stored on its own, not derived: setting IsNoLimit or IsPotLimit leaves this flag
		/// unchanged, and Equals, IsSubtypeOf and Hits each read it separately.
		/// </summary>
		private bool isNoLimitOrPotLimit;
		private Range tableSizeRange;
		/// <summary>
		/// The only public field; protobuf-net writes it under tag 15, and in Hits it requires
		/// hand.HasStraddle.
		/// </summary>
		[ProtoMember(15, IsRequired = true)]
		public bool HasStraddlePoster;

		[ProtoMember(1, IsRequired = true)]
		public bool IsHoldem
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isHoldem;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isHoldem = value;
			}
		}

		[ProtoMember(2, IsRequired = true)]
		public bool IsOmaha
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isOmaha;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isOmaha = value;
			}
		}

		[ProtoMember(3, IsRequired = true)]
		public bool IsNoLimit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isNoLimit;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isNoLimit = value;
			}
		}

		[ProtoMember(4, IsRequired = true)]
		public bool IsPotLimit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isPotLimit;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isPotLimit = value;
			}
		}

		[ProtoMember(5, IsRequired = true)]
		public bool IsLimit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isLimit;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isLimit = value;
			}
		}

		[ProtoMember(6, IsRequired = true)]
		public bool IsCash
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isCash;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isCash = value;
			}
		}

		[ProtoMember(7, IsRequired = true)]
		public bool IsTourney
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isTourney;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isTourney = value;
			}
		}

		[ProtoMember(9, IsRequired = true)]
		public bool IsZoom
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isZoom;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isZoom = value;
			}
		}

		[ProtoMember(10, IsRequired = true)]
		public bool IsCap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isCap;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isCap = value;
			}
		}
		
		[ProtoMember(11, IsRequired = true)]
		public Range PlayersInHandRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.playersInHandRange;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.playersInHandRange = value;
			}
		}

		[ProtoMember(12, IsRequired = true)]
		public Range BBAmountRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.bbAmountRange;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.bbAmountRange = value;
			}
		}

		[ProtoMember(13, IsRequired = true)]
		public bool IsNoLimitOrPotLimit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isNoLimitOrPotLimit;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isNoLimitOrPotLimit = value;
			}
		}

		[ProtoMember(14, IsRequired = true)]
		public Range TableSizeRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.tableSizeRange;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.tableSizeRange = value;
			}
		}

		/// <summary>
		/// Builds a new instance on each get, so callers may change it; the three assignments
		/// repeat the default false, and the ranges stay unassigned.
		/// </summary>
		public static GameType Empty
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return new GameType()
				{
					IsHoldem = false,
					IsCash = false,
					IsNoLimitOrPotLimit = false
				};
			}
		}

		/// <summary>
		/// Compares every flag and range, HasStraddlePoster included; other must not be null,
		/// because its members are read without a check.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(GameType other)
		{
			return this.IsNoLimit == other.IsNoLimit
				   && IsPotLimit == other.IsPotLimit
			       && IsLimit == other.IsLimit
			       && IsCash == other.IsCash
			       && IsTourney == other.IsTourney
				   && PlayersInHandRange.Equals(other.PlayersInHandRange)
				   && IsZoom == other.IsZoom
				   && BBAmountRange.Equals(other.BBAmountRange)
				   && TableSizeRange.Equals(other.TableSizeRange)
				   && IsHoldem == other.IsHoldem
				   && IsOmaha == other.IsOmaha
				   && IsCap == other.IsCap 
				   && IsNoLimitOrPotLimit == other.IsNoLimitOrPotLimit
				   && HasStraddlePoster == other.HasStraddlePoster;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsSubtypeOf(GameType other)
		{
			// A range on other that reports IsFrom2To10 is treated as open and skipped; otherwise
			// it must contain this instance's range. The next two checks follow the same pattern,
			// with IsZeroToInf as the open big-blind value.
			if (!other.PlayersInHandRange.IsFrom2To10
				&& !other.PlayersInHandRange.Contains(PlayersInHandRange))
			{
				return false;
			}

			if (!other.TableSizeRange.IsFrom2To10
				&& !other.TableSizeRange.Contains(TableSizeRange))
			{
				return false;
			}

			if (!other.BBAmountRange.IsZeroToInf
				&& !other.BBAmountRange.Contains(BBAmountRange))
			{
				return false;
			}

			// From here each flag set on other must also be set here, and flags set only here
			// never fail: Holdem+Cash+Zoom is a subtype of Holdem+Cash, but swapping them fails at
			// the IsZoom check.
			if (other.IsHoldem
				&& !IsHoldem)
			{
				return false;
			}

			if (other.IsOmaha
				&& !IsOmaha)
			{
				return false;
			}

			if (other.IsLimit
				&& !IsLimit)
			{
				return false;
			}

			if (other.IsNoLimit
				&& !IsNoLimit)
			{
				return false;
			}

			if (other.IsPotLimit
				&& !IsPotLimit)
			{
				return false;
			}

			// A plain IsNoLimit here also meets the combined flag on other.
			if (other.IsNoLimitOrPotLimit
				&& !(IsNoLimitOrPotLimit || IsNoLimit))
			{
				return false;
			}

			if (other.IsCash
				&& !IsCash)
			{
				return false;
			}

			if (other.IsTourney
				&& !IsTourney)
			{
				return false;
			}

			if (other.IsZoom
				&& !IsZoom)
			{
				return false;
			}

			if (other.IsCap
				&& !IsCap)
			{
				return false;
			}

			if (other.HasStraddlePoster
				&& !HasStraddlePoster)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Each clause reads (!flag || condition), so a false flag passes and a true flag adds a
		/// test on the hand. Some tests exclude rather than require: IsCash accepts any non-tourney
		/// hand, IsHoldem rejects only Omaha hands, and IsNoLimit rejects limit and pot-limit
		/// hands. IsNoLimitOrPotLimit passes any pot-limit hand, and otherwise needs a hand that is
		/// neither limit nor cap. The ranges are tested against player count, big blind and table
		/// size, with no open-range shortcut.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Hits(Hand hand)
		{
			return (!IsTourney || hand.IsTourney)
				   && (!IsCash || !hand.IsTourney)
				   && PlayersInHandRange.Contains(hand.Players.Count)
				   && (!IsZoom || hand.IsZoom)
				   && BBAmountRange.Contains(hand.BBAmount) 
				   && TableSizeRange.Contains(hand.TableSize) 
				   && (!IsNoLimit || !(hand.IsLimit || hand.IsPotLimit))
				   && (!IsNoLimitOrPotLimit || hand.IsPotLimit || !(hand.IsLimit || hand.IsCap))
				   && (!IsPotLimit || hand.IsPotLimit)
				   && (!IsLimit || hand.IsLimit)
				   && (!IsHoldem || !hand.IsOmaha)
				   && (!IsOmaha || hand.IsOmaha)
				   && (!IsCap || hand.IsCap)
				   && (!HasStraddlePoster || hand.HasStraddle);
		}
	}
}
