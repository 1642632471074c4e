/*
 * Returns the fraction of a tournament prize pool paid to a finishing place. Heads-up and
 * double-or-nothing games are computed directly; others use a fixed per-room table keyed by table
 * size and place, and any uncovered case pays 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using Newtonsoft.Json;

namespace ZenreVex.Poker
{
	public partial class TournamentStructureProvider
	{
		private partial class TournamentPrize
		{
			public readonly int TableSize;
			public readonly int Place;
			public readonly double Percent;

			public TournamentPrize(int tableSize, int place, double percent)
			{
				TableSize = tableSize;
				Place = place;
				Percent = percent;
			}
		}
		
		/// <summary>
		/// For each table size listed, the fractions sum to 1 (9 seats: 0.5 + 0.30 + 0.20). Size 2
		/// is absent because it is answered before this lookup.
		/// </summary>
		private static readonly Dictionary<Rooms, List<TournamentPrize>> listByRoom = new Dictionary<Rooms, List<TournamentPrize>>()
		{
			{Rooms.PokerStars, new List<TournamentPrize>(){new TournamentPrize(3, 1, 1), new TournamentPrize(6, 2, 0.35), new TournamentPrize(6, 1, 0.65), new TournamentPrize(9, 1, 0.5), new TournamentPrize(9, 2, 0.30), new TournamentPrize(9, 3, 0.20)}},
			{Rooms.PartyPoker, new List<TournamentPrize>(){new TournamentPrize(3, 1, 1), new TournamentPrize(6, 2, 0.40), new TournamentPrize(6, 1, 0.60), new TournamentPrize(10, 1, 0.5), new TournamentPrize(10, 2, 0.30), new TournamentPrize(10, 3, 0.20)}},
			{Rooms.Pacific, new List<TournamentPrize>(){new TournamentPrize(3, 1, 1), new TournamentPrize(9, 1, 0.5), new TournamentPrize(9, 2, 0.30), new TournamentPrize(9, 3, 0.20), new TournamentPrize(10, 1, 0.5), new TournamentPrize(10, 2, 0.30), new TournamentPrize(10, 3, 0.20)}},
			{Rooms.IPoker, new List<TournamentPrize>(){new TournamentPrize(3, 1, 1), new TournamentPrize(6, 2, 0.30), new TournamentPrize(6, 1, 0.70), new TournamentPrize(9, 1, 0.5), new TournamentPrize(9, 2, 0.30), new TournamentPrize(9, 3, 0.20)}},
			{Rooms.WinningPokerNetwork, new List<TournamentPrize>(){new TournamentPrize(3, 1, 1), new TournamentPrize(6, 2, 0.35), new TournamentPrize(6, 1, 0.65), new TournamentPrize(9, 1, 0.5), new TournamentPrize(9, 2, 0.30), new TournamentPrize(9, 3, 0.20)}},
			{Rooms.Winamax, new List<TournamentPrize>(){new TournamentPrize(3, 1, 1), new TournamentPrize(5, 2, 0.35), new TournamentPrize(5, 1, 0.65), new TournamentPrize(6, 2, 0.35), new TournamentPrize(6, 1, 0.65), new TournamentPrize(10, 1, 0.5), new TournamentPrize(10, 2, 0.30), new TournamentPrize(10, 3, 0.20), new TournamentPrize(9, 1, 0.5), new TournamentPrize(9, 2, 0.30), new TournamentPrize(9, 3, 0.20)}}
		};

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetPrizePercentage(Rooms room, HandTournamentInfo info, int place)
		{
			if (info.TableSize == 2)
			{
				if (place == 1)
				{
					return 1;
				}
				return 0;
			}

			// Half the seats, by integer division, share equally: 10 seats pay places 1 to 5 at
			// 0.2 each; 9 seats pay places 1 to 4 at 2.0 / 9.
			if (info.IsDoubleOrNothing)
			{
				if (place > info.TableSize / 2)
				{
					return 0;
				}
				return 2.0 / info.TableSize;
			}

			// A null list or no entry matching both size and place gives 0: PokerStars with 6
			// seats pays 0.35 to place 2 and 0 to place 3.
			List<TournamentPrize> prizeList = listByRoom.GetValue(room);
			double? foundItem = prizeList?.FirstOrDefault(x => x.TableSize == info.TableSize && x.Place == place)?.Percent;

			if (!foundItem.HasValue)
			{
				return 0;
			}
			return foundItem.Value;
		}
	}
}
