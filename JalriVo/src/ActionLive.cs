/*
 * Holds one observed player action in a live hand: seat, action type, all-in flag, amount and
 * raise difference. It can be printed, copied field by field, and checked by Verify, which throws
 * InvalidOperationException at the first rule it finds broken.
 */
using System;
using JalriVo.Common;

namespace JalriVo
{
	public class ActionLive : IVerifiableLiveAction
	{
		public int SeatNmb;
		public ActionType? Type;
		public bool? IsAllin;
		public double? Amount;
		public double? RaiseAmountDifference;

		public override string ToString()
		{
			return string.Format("{0}: {1} {2} {3}", SeatNmb, Type, Amount, IsAllin == true ? " AllIn" : null);
		}

		public ILiveAction Clone()
		{
			return new ActionLive
			{
				SeatNmb = this.SeatNmb,
				Type = this.Type,
				IsAllin = this.IsAllin,
				Amount = this.Amount,
				RaiseAmountDifference = this.RaiseAmountDifference,
			};
		}

		public void Verify()
		{
			if (SeatNmb <= 0)
				throw new InvalidOperationException("Invalid seatNmb " + SeatNmb);
			if (Type == null)
				throw new InvalidOperationException("Action Type can't be null");
			if (IsAllin == null)
				throw new InvalidOperationException("IsAllin flag can't be null");
			// Fold and Check need no amount, but every other type needs an Amount that is set and
			// more than 0.0001 from zero, so a Bet of 0.00005 is rejected.
			if (Type != ActionType.Fold && Type != ActionType.Check && (Amount == null || Amount.Value.IsAlmostEqual(0, 0.0001)))
				throw new InvalidOperationException(
					$"Invalid action amount of seat ${SeatNmb} {Type} \"{Amount}\"");
			var amount = Amount;
			// A negative amount is rejected for every action type, Fold and Check included.
			if (amount.HasValue && amount.GetValueOrDefault() < 0)
				throw new InvalidOperationException($"Invalid action amount of seat ${SeatNmb} {Type} \"{Amount}\"");
			if (Type == ActionType.Raise)
			{
				// A Raise also needs a RaiseAmountDifference that is set and not within 0.0001 of
				// zero.
				if (RaiseAmountDifference == null || RaiseAmountDifference.Value.IsAlmostZero(0.0001))
					throw new InvalidOperationException("RaiseAmountDiffernce should have non zero value for Raise action");
			}
		}
	}
}
