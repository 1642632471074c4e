/*
 * Default and copy rules for the players list's cash-game filter, which the generic filter view
 * model calls to start, reset, compare and apply. Hands start at zero, VPIP and PFR span 0 to 100,
 * and all winnings and win-rate ranges are unbounded.
 */
using ZenreVex.Common;

namespace ZenreVex.Database
{
	/// <summary>
	/// The cash filter of the players list.
	/// </summary>
	public class PlayersCashFilterViewModel : PlayersFilterViewModel<PlayersCashFilter>
	{
		public PlayersCashFilterViewModel(PlayersCashFilter filter) : base(filter)
		{
		}

		public static PlayersCashFilter CreateDefault()
		{
			var any = new Range(double.NegativeInfinity, double.PositiveInfinity);
			return new PlayersCashFilter
			{
				HandsRange = new Range(0, double.PositiveInfinity), VpipRange = new Range(0, 100), PfrRange = new Range(0, 100),
				WonRange = any.Clone(), WonEvRange = any.Clone(), WinRateRange = any.Clone(), EvWinRateRange = any.Clone(), WonFromHeroRange = any.Clone()
			};
		}

		protected override PlayersCashFilter GetDefault() => CreateDefault();

		/// <summary>
		/// Reset stays disabled while this returns true, so it must agree with the bounds
		/// CreateDefault sets.
		/// </summary>
		protected override bool IsDefault(PlayersCashFilter filter) => filter.IsDefault();

		protected override PlayersCashFilter Copy(PlayersCashFilter filter)
		{
			return new PlayersCashFilter
			{
				HandsRange = filter.HandsRange.Clone(), VpipRange = filter.VpipRange.Clone(), PfrRange = filter.PfrRange.Clone(),
				WonRange = filter.WonRange.Clone(), WonEvRange = filter.WonEvRange.Clone(), WinRateRange = filter.WinRateRange.Clone(),
				EvWinRateRange = filter.EvWinRateRange.Clone(), WonFromHeroRange = filter.WonFromHeroRange.Clone()
			};
		}
	}
}
