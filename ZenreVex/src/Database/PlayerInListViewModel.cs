/*
 * Holds one player's row for a list: hand data, base stats, a notes flag and a color marker, and
 * decides whether that player passes a cash or tournament filter. The constructor and later
 * refreshes both go through Update. HandsData, BaseStats, HasNotes and ColorMarker raise change
 * notifications when set, while Nickname and Room do not. Both HitsFilter overloads test each
 * statistic against a range of the filter and read 0 when WinningsSummary or BaseStats is missing.
 */
namespace ZenreVex.Database
{
	/// <summary>Игрок в списке</summary>
	public class PlayerInListViewModel : global::Common.ObservableObject
	{
		/// <summary>
		/// Construction only forwards to Update, so handsData must not be null, because Update
		/// reads its Player at once.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PlayerInListViewModel(PlayerHandsData handsData, DataModel.BaseStats baseStats, bool hasNotes)
		{
			Update(handsData, baseStats, hasNotes);
		}

		#region Methods
		#region Public

		/// <summary>
		/// Each call raises notifications for HandsData, BaseStats and HasNotes even when the
		/// values are unchanged, and it leaves ColorMarker as it was.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Update(PlayerHandsData handsData, DataModel.BaseStats baseStats, bool hasNotes)
		{
			// Nickname and Room raise no change notification, so set them before the bound
			// properties below.
			var player = handsData.Player;

			Nickname = player.Nickname;
			Room = player.Room;
			HandsData = handsData;
			BaseStats = baseStats;
			HasNotes = hasNotes;
		}

		/// <summary>Включении/отключении игрока в фильтре</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool HitsFilter(PlayersCashFilter filter)
		{
			// A null filter means filtering is off and every player passes.
			if (filter != null)
			{
				// FILTER NUMBER OF HANDS
				if (filter.HandsRange.Contains(HandsData.WinningsSummary?.CashWinData.HandsCount ?? 0) &&
// FILTER VPIP (DRAG POINTS)
filter.VpipRange.Contains(BaseStats?.Vpip ?? 0) &&
// FILTER PFR (DRAG POINTS)
filter.PfrRange.Contains(BaseStats?.Pfr ?? 0) &&
// FILTER WON MONEY
filter.WonRange.Contains(HandsData.WinningsSummary?.CashWinData.NetWon ?? 0))
				{
					// FILTER WON MONEY FROM HERO
					return filter.WonFromHeroRange.Contains(HandsData.WinningsSummary?.CashWinData.NetWonFromHero ?? 0) &&
// FILTER WPEV
filter.WonEvRange.Contains(HandsData.WinningsSummary?.CashWinData.AllinEv ?? 0) &&
// FILTER WIN RATE
filter.WinRateRange.Contains(HandsData.WinningsSummary?.CashWinData.WinRate ?? 0) &&
// FILTER EV WIN RATE
filter.EvWinRateRange.Contains(HandsData.WinningsSummary?.CashWinData.EvWinRate ?? 0);
				}
				// Any range miss excludes the player.
				return false;
			}
			// FILTER IS OFF
			return true;
		}

		/// <summary>Включении/отключении игрока в фильтре</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool HitsFilter(PlayersTournametnsFilter filter)
		{
			// A null filter lets every player through. A player with no WinningsSummary is tested
			// with 0 for hands, money won, ROI and tournament count, so such a player passes only
			// if every one of those ranges contains 0.
			if (filter != null)
			{
				// FILTER NUMBER OF HANDS
				if (filter.HandsRange.Contains(HandsData.WinningsSummary?.TournamentsWinData.HandsCount ?? 0) &&
// FILTER VPIP (DRAG POINTS)
filter.VpipRange.Contains(BaseStats?.Vpip ?? 0) &&
// FILTER PFR (DRAG POINTS)
filter.PfrRange.Contains(BaseStats?.Pfr ?? 0) &&
// FILTER WON MONEY
filter.WonRange.Contains(HandsData.WinningsSummary?.TournamentsWinData.NetWon ?? 0) &&
// FILTER ROI
filter.RoiRange.Contains(HandsData.WinningsSummary?.TournamentsWinData.Roi ?? 0))
				{
					// FILTER COUNT TOURNAMENTS
					return filter.TournamentsCountRange.Contains(HandsData.WinningsSummary?.TournamentsWinData.CompletedTournamentsCount ?? 0);
				}
				// The && chain stops at the first range that misses, so the tournament count is
				// checked only after the first five ranges all pass.
				return false;
			}
			// FILTER IS OFF
			return true;
		}
		#endregion Public
		#endregion Methods

		#region Properties
		#region Public

		/// <summary>Никнейм игрока</summary>
		public string Nickname
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return nickname;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				nickname = value;
			}
		}

		/// <summary>
		/// Setting Room raises no change notification, unlike HandsData and the properties after
		/// it.
		/// </summary>
		public Poker.Rooms Room
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return room;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				room = value;
			}
		}

		/// <summary>Информация по игроку</summary>
		public PlayerHandsData HandsData
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return handsData;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				handsData = value;

				// The event carries the property name as a literal string, so renaming the
				// property means changing this string too.
				RaisePropertyChanged("HandsData");
			}
		}

		public DataModel.BaseStats BaseStats
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return baseStats;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				baseStats = value;

				RaisePropertyChanged("BaseStats");
			}
		}

		public bool HasNotes
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return hasNotes;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				hasNotes = value;

				RaisePropertyChanged("HasNotes");
			}
		}

		/// <summary>
		/// Neither the constructor nor Update sets this, so it stays null until a caller assigns a
		/// marker.
		/// </summary>
		public Config.ColorMarkerViewModel ColorMarker
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return colorMarker;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				colorMarker = value;

				RaisePropertyChanged("ColorMarker");
			}
		}
		#endregion Public
		#endregion Properties

		#region Fields
		#region Private

		/// <summary>
		/// Writing these fields directly skips the change notifications that the property setters
		/// raise.
		/// </summary>
		string nickname;
		Poker.Rooms room;
		PlayerHandsData handsData;
		DataModel.BaseStats baseStats;
		bool hasNotes;
		Config.ColorMarkerViewModel colorMarker;
		#endregion Private
		#endregion Fields
	}
}
