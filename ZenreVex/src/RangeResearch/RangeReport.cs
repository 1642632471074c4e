using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
	/// <summary>
	/// A saved range research report: which players and hands it covers and how they are shown.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class RangeReport : MultiEntity
	{
		/// <summary>
		/// The one stat a custom-filter report is built for; null for other reports.
		/// </summary>
		[ProtoMember(1)]
		public Filter CustomFilter;

		[ProtoMember(2)]
		public BaseStatsRange BaseStatsRange = new BaseStatsRange();

		/// <summary>
		/// A condition on the player's stats in the report's game type; blank keeps every player.
		/// </summary>
		[ProtoMember(3)]
		public StatisticalExpression Expression = new StatisticalExpression(null, new int[0]);

		[ProtoMember(4)]
		public bool IsReg;

		[ProtoMember(5)]
		public bool IsFish;

		/// <summary>
		/// Guid.Empty for no colour marker.
		/// </summary>
		[ProtoMember(6)]
		public Guid ColorMarkerId;

		[ProtoMember(7)]
		public int GameTypeOptionId;

		[ProtoMember(8)]
		public int PopupProfileId;

		/// <summary>
		/// Null for any room.
		/// </summary>
		[ProtoMember(9)]
		public Rooms? Room;

		/// <summary>
		/// 0 for no alias; otherwise only the alias's players are researched.
		/// </summary>
		[ProtoMember(10)]
		public int AliasId;

		/// <summary>
		/// The popup whose stats a custom-popup report is built for; null for other reports.
		/// </summary>
		[ProtoMember(11)]
		public Popup CustomPopup;

		public bool IsCustomFilterReport => CustomFilter != null;

		public bool IsCustomPopupReport => CustomPopup != null;

		/// <summary>
		/// The filters whose stats are calculated from the hands: the custom filter, or the
		/// filters the custom popup shows in its cells and diagrams; none for other reports, which
		/// sum the stats already built for the players.
		/// </summary>
		public IEnumerable<Filter> StatsToCalculate
		{
			get
			{
				if (IsCustomFilterReport)
					return new[] { CustomFilter };

				if (!IsCustomPopupReport)
					return Enumerable.Empty<Filter>();

				return CustomPopup.GetAllCells().Select(x => x.ContentFilterId ?? (x.Content as PostflopDiagramCellContent)?.FilterId)
					.Concat(CustomPopup.GetAllStatPageItems().Select(x => (x.Content as PreflopDiagramOptions)?.FilterId))
					.Where(x => x > 0)
					.Select(x => x.Value)
					.Distinct()
					.GetFilters()
					.NotNull()
					.ToList();
			}
		}

		public bool HasStatsToCalculate => StatsToCalculate.Any();

		/// <summary>
		/// True when nothing about the players narrows the report: any room, no alias, no colour
		/// marker, regulars and fish alike, no expression and basic stats in their widest ranges.
		/// </summary>
		public bool HitsAllPlayers()
		{
			return Room == null && AliasId == 0 && ColorMarkerId == Guid.Empty && IsReg == IsFish && string.IsNullOrWhiteSpace(Expression?.Value)
				&& BaseStatsRange.VpipRange.Equals(Range.ZeroTo100Instance) && BaseStatsRange.PfrRange.Equals(Range.ZeroTo100Instance)
				&& BaseStatsRange.VpipPfrDifference.Equals(Range.ZeroTo100Instance) && BaseStatsRange.LimpRange.Equals(Range.ZeroTo100Instance)
				&& BaseStatsRange.HandsRange.Equals(Range.ZeroToInfInstance);
		}
	}
}
