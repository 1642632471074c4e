/*
 * Describes the dealing of a street and the board as one string. Verify ties the board length to
 * the street: none on preflop, then 6, 8 and 10 characters, so each street after the flop adds two
 * characters. The substring properties assume Board already has those lengths.
 */
using System;
using JalriVo.Common;

namespace JalriVo
{
	public class DealLive : IVerifiableLiveAction
	{
		public Street Street;
		public string Board;
		long gameNumber;

		public string FlopBoard
		{
			get
			{
				// Throws if Board is null or shorter than 6 characters, for example on preflop.
				return Board.Substring(0, 6);
			}
		}

		public string TurnBoard
		{
			get
			{
				return Board.Substring(0, 8);
			}
		}

		public string StreetCards
		{
			get
			{
				if (Street == Street.Flop)
					return Board;
				// On turn or river the newly dealt cards are the last two characters, e.g.
				// characters 8 and 9 of a 10-character river board.
				return Board.Substring(Board.Length - 2, 2);
			}
		}

		public long GameNumber
		{
			get
			{
				return this.gameNumber;
			}
			set
			{
				this.gameNumber = value;
			}
		}

		public void Verify()
		{
			if (Street == Street.Preflop && !string.IsNullOrWhiteSpace(Board))
				throw new InvalidOperationException("Board on preflop should be null");
			// A null Board makes Board?.Length null, which is not equal to 6, so a missing board
			// also fails here and on the later streets.
			if (Street == Street.Flop && Board?.Length != 6)
				throw new InvalidOperationException($"Invalid flop board \"{Board}\"");
			if (Street == Street.Turn && Board?.Length != 8)
				throw new InvalidOperationException($"Invalid turn board \"{Board}\"");
			if (Street == Street.River && Board?.Length != 10)
				throw new InvalidOperationException($"Invalid river board \"{Board}\"");
		}
		public override string ToString()
		{
			return $"{Street}: {Board}";
		}

		public ILiveAction Clone()
		{
			return new DealLive
			{
				Street = this.Street,
				Board = this.Board,
				GameNumber = this.GameNumber,
			};
		}
	}
}
