/*
 * Default and copy rules for the players list's tournaments filter, which the generic filter view
 * model calls to start, reset, compare and apply. Hands and tournament counts start at zero, VPIP
 * and PFR span 0 to 100, and winnings and ROI are unbounded.
 */
using ZenreVex.Common;

namespace ZenreVex.Database
{
	/// <summary>
	/// The tournaments filter of the players list.
	/// </summary>
	public class PlayersTournamentsFilterViewModel : PlayersFilterViewModel<PlayersTournametnsFilter>
	{
		public PlayersTournamentsFilterViewModel(PlayersTournametnsFilter filter) : base(filter)
		{
		}

		public static PlayersTournametnsFilter CreateDefault()
		{
			return new PlayersTournametnsFilter
			{
				HandsRange = new Range(0, double.PositiveInfinity), VpipRange = new Range(0, 100), PfrRange = new Range(0, 100),
				WonRange = new Range(double.NegativeInfinity, double.PositiveInfinity), RoiRange = new Range(double.NegativeInfinity, double.PositiveInfinity),
				TournamentsCountRange = new Range(0, double.PositiveInfinity)
			};
		}

		protected override PlayersTournametnsFilter GetDefault() => CreateDefault();

		/// <summary>
		/// PlayersTournametnsFilter.IsDefault checks the same six bounds CreateDefault sets, and
		/// Reset stays disabled while it holds.
		/// </summary>
		protected override bool IsDefault(PlayersTournametnsFilter filter) => filter.IsDefault();

		protected override PlayersTournametnsFilter Copy(PlayersTournametnsFilter filter)
		{
			return new PlayersTournametnsFilter
			{
				HandsRange = filter.HandsRange.Clone(), VpipRange = filter.VpipRange.Clone(), PfrRange = filter.PfrRange.Clone(),
				WonRange = filter.WonRange.Clone(), RoiRange = filter.RoiRange.Clone(), TournamentsCountRange = filter.TournamentsCountRange.Clone()
			};
		}
	}
}
