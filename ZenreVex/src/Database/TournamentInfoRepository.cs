using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	/// <summary>
	/// What is known about each tournament, by tournament id, kept in tournament_infos. A
	/// tournament first seen in a hand is recorded from the hand; its summary fills in the buy-in
	/// when the hand did not give it.
	/// </summary>
	public class TournamentInfoRepository
	{
		private readonly Dictionary<long, TournamentInfo> infos = new Dictionary<long, TournamentInfo>();

		private Task loading;

		/// <summary>
		/// True while LoadAll reads the stored tournaments.
		/// </summary>
		public bool IsLoading => loading != null && !loading.IsCompleted;

		/// <summary>
		/// Reads every stored tournament into memory off the calling thread, for views that go
		/// through many tournaments.
		/// </summary>
		public void LoadAll()
		{
			loading = Task.Run(() =>
			{
				var all = QueryExtensions.ExecuteQuery(
					"SELECT tournament_id, info FROM tournament_infos",
					dr => new KeyValuePair<long, TournamentInfo>((long)dr[0], ProtoHelper.Deserialize<TournamentInfo>((byte[])dr[1])));
				lock (infos)
				{
					foreach (var info in all)
					{
						if (!infos.ContainsKey(info.Key))
							infos.Add(info.Key, info.Value);
					}
				}
			});
		}

		/// <summary>
		/// Completes when LoadAll has finished, at once when none runs.
		/// </summary>
		public Task WaitUntilLoadedAsync()
		{
			return loading ?? Task.CompletedTask;
		}

		/// <summary>
		/// Null for a tournament never seen.
		/// </summary>
		public TournamentInfo Get(long tournamentId)
		{
			lock (infos)
			{
				if (infos.TryGetValue(tournamentId, out var info))
					return info;

				info = QueryExtensions.ExecuteQuery(
					"SELECT info FROM tournament_infos WHERE tournament_id = :id",
					dr => ProtoHelper.Deserialize<TournamentInfo>((byte[])dr[0]),
					new NpgsqlParameter("id", NpgsqlDbType.Bigint) { Value = tournamentId }).FirstOrDefault();
				if (info != null)
					infos.Add(tournamentId, info);
				return info;
			}
		}

		/// <summary>
		/// Records the tournament of a hand the first time one of its hands is seen, or fills in
		/// one that only its summary recorded, keeping the summary's buy-in and players.
		/// </summary>
		public void ImportHand(Hand hand)
		{
			var handInfo = hand.TournamentInfo;
			lock (infos)
			{
				var info = Get(handInfo.TournamentId);
				// A tournament no hand has filled in yet has no table size.
				if (info != null && info.TableSize != 0)
					return;

				if (info == null)
				{
					info = new TournamentInfo { Currency = handInfo.Currency ?? hand.Currency };
					// A hand history without a buy-in leaves it unknown until the summary comes.
					if (handInfo.Currency.HasValue)
					{
						info.BuyIn = handInfo.BuyInWithRake;
						info.Rake = handInfo.Rake;
					}
					infos.Add(handInfo.TournamentId, info);
				}

				info.Room = hand.Room;
				info.TableSize = handInfo.TableSize;
				info.IsDoubleOrNothing = handInfo.IsDoubleOrNothing;
				info.HasBounty |= handInfo.HasBounty;
				// The players' largest starting stack.
				info.InitialStacksizeInBb = hand.Players.Max(x => x.InitialStacksizeInBB);
				info.IsLimit = hand.IsLimit;
				info.IsOmaha = hand.IsOmaha;
				Save(handInfo.TournamentId, info);
			}
		}

		/// <summary>
		/// The tournament of the summary, recorded or given its buy-in from the summary when it
		/// had none, with the summary's players.
		/// </summary>
		public void ImportTournamentSummary(TournamentSummaryParseData summary, out TournamentInfo tournament)
		{
			lock (infos)
			{
				tournament = Get(summary.TournamentId);
				if (tournament == null)
				{
					tournament = new TournamentInfo { Room = summary.Room };
					infos.Add(summary.TournamentId, tournament);
				}

				if (!tournament.BuyIn.HasValue)
				{
					tournament.BuyIn = summary.BuyInWithRake;
					tournament.Rake = summary.Rake;
					tournament.Currency = summary.Currency;
					tournament.HasBounty = summary.HasBounty;
				}

				tournament.TotalPlayers = summary.PlayerDatas.Count;
				Save(summary.TournamentId, tournament);
			}
		}

		private static void Save(long tournamentId, TournamentInfo info)
		{
			QueryExtensions.ExecuteNonQuery(
				"INSERT INTO tournament_infos (room_id, tournament_id, info) VALUES (:room, :id, :info) " +
				"ON CONFLICT (room_id, tournament_id) DO UPDATE SET info = EXCLUDED.info",
				new NpgsqlParameter("room", NpgsqlDbType.Smallint) { Value = (short)info.Room },
				new NpgsqlParameter("id", NpgsqlDbType.Bigint) { Value = tournamentId },
				new NpgsqlParameter("info", NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(info) });
		}
	}
}
