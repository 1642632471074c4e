/*
 * Describes the game type of a poker hand as a protobuf-serialized record: variant, betting
 * structure, cash or tournament, zoom and cap flags, player count, table size, big blind, buy-in
 * and straddle. FromHand captures these from a Hand, Equals compares two records with tolerant
 * amount comparison, and the two Hits overloads test whether a hand or a table title fits the
 * record.
 */
using Common;
using ZenreVex.ParseAndProcess;
using ProtoBuf;
using System;
using System.Windows;

#pragma warning disable SA1402 // File may only contain a single type
namespace ZenreVex.Poker
{
	[ProtoContract]
	public class GameTypeInHand : IEquatable<GameTypeInHand>
	{
		[ProtoMember(1, IsRequired = true)]
		public bool IsHoldem;

		[ProtoMember(2)]
		public bool IsOmaha;

		[ProtoMember(3)]
		public bool IsNoLimit;

		[ProtoMember(4)]
		public bool IsPotLimit;

		[ProtoMember(5)]
		public bool IsLimit;

		[ProtoMember(6)]
		public bool IsCash;

		[ProtoMember(7)]
		public bool IsTourney;

		[ProtoMember(8)]
		public bool IsZoom;

		[ProtoMember(9)]
		public bool IsCap;

		[ProtoMember(10)]
		public int PlayersInHand;

		[ProtoMember(11)]
		public int TableSize;

		[ProtoMember(12)]
		public double BBAmount;

		[ProtoMember(13)]
		public double? BuyIn;

		[ProtoMember(14)]
		public double? Straddle;

		public bool HasStraddle
		{
			// Null and any value up to 0.001 both count as no straddle.
			get { return Straddle is { } straddle && straddle > 1e-3; }
		}

		public static GameTypeInHand FromHand(Hand hand)
		{
			// Holdem is taken as anything not Omaha, and no-limit as neither pot-limit nor limit;
			// Straddle is kept only when the hand reports one, otherwise null.
			GameTypeInHand result = new GameTypeInHand
			{
				BBAmount = hand.BBAmount,
				BuyIn = hand.TournamentInfo?.BuyInWithRake,
				IsCap = hand.IsCap,
				IsCash = !hand.IsTourney,
				TableSize = hand.TableSize,
				IsLimit = hand.IsLimit,
				IsTourney = hand.IsTourney,
				IsOmaha = hand.IsOmaha,
				IsZoom = hand.IsZoom,
				IsPotLimit = hand.IsPotLimit,
				IsHoldem = !hand.IsOmaha,
				IsNoLimit = !hand.IsPotLimit && !hand.IsLimit,
				PlayersInHand = hand.ActivePlayersCount,
				Straddle = hand.HasStraddle ? (double?)hand.Straddle : null,
			};

			return result;
		}

		public bool Equals(GameTypeInHand other)
		{
			// Amounts use the tolerant IsAlmostEqual, including its nullable form for BuyIn and
			// Straddle.
			return
				IsHoldem == other.IsHoldem &&
				IsOmaha == other.IsOmaha &&
				IsNoLimit == other.IsNoLimit &&
				IsPotLimit == other.IsPotLimit &&
				IsLimit == other.IsLimit &&
				IsCap == other.IsCap &&
				IsZoom == other.IsZoom &&
				PlayersInHand == other.PlayersInHand &&
				BBAmount.IsAlmostEqual(other.BBAmount) &&
				BuyIn.IsAlmostEqual(other.BuyIn) &&
				Straddle.IsAlmostEqual(other.Straddle);
		}

		/// <summary>
		/// Note PlayersInHand is compared with the active player count here, matching how
		/// FromHand fills it.
		/// </summary>
		public bool Hits(Hand hand)
		{
			if (!(IsHoldem == !hand.IsOmaha &&
				IsOmaha == hand.IsOmaha &&
				IsNoLimit == (!hand.IsLimit && !hand.IsPotLimit) &&
				IsPotLimit == hand.IsPotLimit &&
				IsLimit == hand.IsLimit &&
				IsCash == !hand.IsTourney &&
				IsTourney == hand.IsTourney &&
				IsZoom == hand.IsZoom &&
				IsCap == hand.IsCap &&
				PlayersInHand == hand.ActivePlayersCount &&
				TableSize == hand.TableSize))
			{
				return false;
			}

			// A zero big blind in this record acts as a wildcard that matches any blind.
			if (!BBAmount.IsAlmostZero())
			{
				if (!BBAmount.IsAlmostEqual(hand.BBAmount))
				{
					return false;
				}
			}

			// A missing buy-in on either side counts as 0. A mismatch is forgiven only when the
			// stored buy-in is zero and the hand's tournament is in Points: a stored null against
			// a Points buy-in of 50 passes, while the same buy-in in another currency fails.
			if (!(BuyIn ?? 0).IsAlmostEqual(hand.TournamentInfo?.BuyInWithRake ?? 0))
			{
				if (!(BuyIn ?? 0).IsAlmostZero() || hand.TournamentInfo?.Currency != Currencies.Points)
				{
					return false;
				}
			}

			// Without a stored straddle, hands with or without one both match.
			if (HasStraddle)
			{
				if (!hand.HasStraddle)
				{
					return false;
				}

				return hand.Straddle.IsAlmostEqual(Straddle.Value);
			}

			return true;
		}

		/// <summary>
		/// Checks fewer fields than the Hand overload: zoom, player count, table size and straddle
		/// are not compared.
		/// </summary>
		public bool Hits(ClientServerCommon.TableTitleData data)
		{
			if (!(IsHoldem == data.IsHoldem &&
				IsOmaha == data.IsOmaha &&
				IsNoLimit == (!data.IsLimit && !data.IsPotLimit) &&
				IsPotLimit == data.IsPotLimit &&
				IsLimit == data.IsLimit &&
				IsCash == !data.IsTourney &&
				IsTourney == data.IsTourney &&
				IsCap == data.IsCap))
			{
				return false;
			}

			if (!BBAmount.IsAlmostZero())
			{
				if (!BBAmount.IsAlmostEqual(data.BBAmount))
				{
					return false;
				}
			}

			if (BuyIn.HasValue)
			{
				return BuyIn.IsAlmostEqual(data.BuyinInCents);
			}

			return true;
		}
	}
}
