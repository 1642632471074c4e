/*
 * Keeps an in-memory table of per-player hand counts and winnings, keyed by nickname and room,
 * that is filled from the player_pdi table and then kept current by event-aggregator events for
 * processed hands, tournament summaries and statistics clearing. Reload rebuilds everything from
 * the database, while the hand and summary handlers either merge new data into an existing entry
 * or add a new one, and raise PlayerUpdated for each player they touch. The Players list and the
 * LoadedPlayers dictionary hold the same entry objects and are changed together under one lock.
 * Amounts recorded from tournament hands are kept per tournament so that a later summary can pass
 * them to RollbackTournament.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;
using ZenreVex.Telemetry;
using Npgsql;

namespace ZenreVex.Database
{
	public class PlayersRepository
	{
		/// <summary>
		/// List view of the LoadedPlayers values, used for sorting and enumeration; Reload replaces
		/// it, and the handlers append to it whenever they add a dictionary entry.
		/// </summary>
		private List<PlayerHandsData> Players;
		private readonly Dictionary<NicknameRoom, PlayerHandsData> LoadedPlayers;
		/// <summary>
		/// Tournament IDs whose summary has been processed; OnHandProcessed checks it to choose how
		/// to merge a tournament hand.
		/// </summary>
		private readonly HashSet<long> SummariesValues;
		/// <summary>
		/// Per tournament ID, then per nickname, the prize, bounty and buy-in amounts taken from
		/// hands, stored through AddOrSet.
		/// </summary>
		private readonly Dictionary<long, Dictionary<string, PrizeTotal>> TournamentsTotal;
		private readonly ProcessedSummariesProvider summariesProvider;
		/// <summary>
		/// Guards all four collections; the hand counters are changed only inside it but are read
		/// without it.
		/// </summary>
		private readonly object lockObject;
		/// <summary>
		/// Set only by Load after the first Reload; WaitUntilLoaded polls it.
		/// </summary>
		public bool IsLoaded;
		public int TourneyHandsCount;
		public int CashHandsCount;

		public event Action<PlayerHandsData> PlayerUpdated;

		public PlayersRepository()
		{
			this.Players = new List<PlayerHandsData>();
			this.LoadedPlayers = new Dictionary<NicknameRoom, PlayerHandsData>();
			this.SummariesValues = new HashSet<long>();
			this.TournamentsTotal = new Dictionary<long, Dictionary<string, PrizeTotal>>();
			this.summariesProvider = new ProcessedSummariesProvider();
			this.lockObject = new object();

			// Subscribing here means events can arrive before Load; anything they add is cleared
			// when Reload runs.
			Workflow.EventAggregator.GetEvent<HandHistoryProcessed>().Subscribe(this.OnHandProcessed);
			Workflow.EventAggregator.GetEvent<TournamentSummaryProcessed>().Subscribe(this.OnSummaryProcessed);
			Workflow.EventAggregator.GetEvent<StatisticsCleared>().Subscribe(this.OnStatisticsCleared);
		}

		public bool CashHandsMoreThanTournaments
		{
			get
			{
				// Ties count as cash, so with both counts at zero this is true.
				return this.CashHandsCount >= this.TourneyHandsCount;
			}
		}

		public int PlayersCount
		{
			get
			{
				return this.LoadedPlayers.Values.Count;
			}
		}

		public void Load()
		{
			this.Reload();
			this.IsLoaded = true;

			// GetMostActivePlayers also reorders the stored Players list.
			List<PlayerHandsData> list = this.GetMostActivePlayers(3).ToList<PlayerHandsData>();
			if (list.Count == 0)
				return;

			Telemetric.Main?.TrackMetric(TeleMetrics.FirstActivePlayerHandsCount, (double) list[0].HandsCount, (IDictionary<string, string>) null);
			// A missing second or third player is reported as 0 hands.
			Telemetric.Main?.TrackMetric(TeleMetrics.SecondActivePlayerHandsCount, (double) ((list.Count > 1) ? list[1].HandsCount : 0), (IDictionary<string, string>) null);
			Telemetric.Main?.TrackMetric(TeleMetrics.ThirdActivePlayerHandsCount, (double) ((list.Count > 2) ? list[2].HandsCount : 0), (IDictionary<string, string>) null);
		}

		private void OnReloadRequested(object args)
		{
			this.Reload();
		}

		public int Reload()
		{
			lock (this.lockObject)
			{
				this.Players.Clear();
				this.LoadedPlayers.Clear();
				this.SummariesValues.Clear();
				this.TournamentsTotal.Clear();
				this.TourneyHandsCount = 0;
				this.CashHandsCount = 0;

				// Several rows with the same nickname and room are folded into the first row's
				// object through Add.
				foreach (PlayerHandsData current in QueryExtensions.ExecuteQuery<PlayerHandsData>("select room_id, nickname, winnings_summary from player_pdi", ReadPlayer))
				{
					PlayerHandsData value;
					if (this.LoadedPlayers.TryGetValue(current.Player, out value))
					{
						value.Add(current);
					}
					else
					{
						this.LoadedPlayers.Add(current.Player, current);
					}

					// The hand counters are reset above, so each reload sums the database
					// totals afresh.
					this.TourneyHandsCount += current.WinningsSummary.TournamentsWinData.HandsCount;
					this.CashHandsCount += current.WinningsSummary.CashWinData.HandsCount;
				}

				// Rebuilt from the dictionary so that each key appears once in the list.
				this.Players = this.LoadedPlayers.Values.ToList<PlayerHandsData>();
				Workflow.EventAggregator.GetEvent<PlayersrRepositoryReloaded>().Publish(this);
				return this.Players.Count;
			}
		}

		public IEnumerable<PlayerHandsData> GetMostActivePlayers(int count)
		{
			lock (this.lockObject)
			{
				// Sorts the stored list in place by descending HandsCount, which also changes the
				// order GetAllPlayers yields.
				this.Players.SortBy<PlayerHandsData>(x => -x.HandsCount);
				// The result is copied while the lock is held, so the caller enumerates its own
				// list.
				return this.Players.Take(count).ToList();
			}
		}

		public PlayerHandsData GetPlayer(NicknameRoom player)
		{
			lock (this.lockObject)
			{
				return this.LoadedPlayers.GetValue(player);
			}
		}

		public PlayerHandsData GetMostActivePlayer()
		{
			lock (this.lockObject)
			{
				return this.Players.WithMaxValue<PlayerHandsData>(x => x.HandsCount);
			}
		}

		public NicknameRoom GetMostActivePlayer(IEnumerable<NicknameRoom> players)
		{
			// Takes no lock itself; GetHandsCount locks once per player, and unknown players rank
			// as 0.
			return players.WithMaxValue<NicknameRoom>(new Func<NicknameRoom, IComparable>(this.GetHandsCount));
		}

		public IEnumerable<PlayerHandsData> GetAllPlayers()
		{
			lock (this.lockObject)
			{
				// Because of yield, the lock is taken on the first MoveNext and held until the
				// enumeration finishes or is disposed, blocking the other locked members
				// meanwhile.
				foreach (PlayerHandsData player in this.Players)
				{
					yield return player;
				}
			}
		}

		public int GetPlayersCount()
		{
			lock (this.lockObject)
			{
				return this.Players.Count;
			}
		}

		private void OnHandProcessed(Hand hand)
		{
			lock (this.lockObject)
			{
				foreach (PlayerInHand current in hand.Players)
				{
					NicknameRoom nickname = NicknameRoomExtensions.ToNicknameRoom(current.Nickname, hand.Room);
					PlayerHandsData playerHandsData = this.LoadedPlayers.GetValue(nickname);
					PlayerWinningsSummary playerWinningsSummary = PlayerWinningsSummary.FromPlayerInHand(current, hand);

					// A player not seen before takes this hand's summary as its whole data.
					if (playerHandsData == null)
					{
						playerHandsData = new PlayerHandsData
						{
							Player = nickname,
							WinningsSummary = playerWinningsSummary
						};
						this.Players.Add(playerHandsData);
						this.LoadedPlayers.Add(nickname, playerHandsData);
					}
					else if (!hand.IsTourney || hand.TournamentInfo == null ||
							 (!this.SummariesValues.Contains(hand.TournamentInfo.TournamentId) &&
							  !this.summariesProvider.IsSummaryBuilt(hand.TournamentInfo.TournamentId)))
					{
						// Reached for cash hands, hands without tournament info, or tournaments
						// whose summary was neither recorded here nor built by the provider; the
						// full per-hand summary is merged.
						playerHandsData.Add(new PlayerHandsData()
						{
							Player = nickname,
							WinningsSummary = playerWinningsSummary,
						});
					}
					else
					{
						// The tournament's summary is already in, so only the hand count and any
						// bounty are added here.
						playerHandsData.WinningsSummary.TournamentsWinData.HandsCount++;

						if (current.TournamentInfo.Bounty > 0)
							playerHandsData.WinningsSummary.TournamentsWinData.AddBounty(current.TournamentInfo.Bounty, hand.TournamentInfo.BuyInWithRake);
					}

					this.PlayerUpdated?.Invoke(playerHandsData);

					if (!hand.IsTourney)
						continue;

					// Only tournament hands carrying a nonzero prize, buy-in or bounty are
					// recorded for a later summary.
					if (hand.TournamentInfo != null &&
						(playerWinningsSummary.TournamentsWinData.Prizes > 0.0 ||
						 playerWinningsSummary.TournamentsWinData.BuyIns > 0.0 ||
						 playerWinningsSummary.TournamentsWinData.Bounties > 0.0))
					{
						this.TournamentsTotal
							.GetOrCreate((long)hand.TournamentInfo.TournamentId)
							.AddOrSet(nickname.Nickname, new PrizeTotal()
							{
								Prizes = playerWinningsSummary.TournamentsWinData.Prizes,
								Bounties = playerWinningsSummary.TournamentsWinData.Bounties,
								BuyIns = playerWinningsSummary.TournamentsWinData.BuyIns,
								Currency = playerWinningsSummary.TournamentsWinData.Currency
							});
					}
				}

				// Counted once per hand, not once per player in it.
				if (hand.IsTourney)
				{
					this.TourneyHandsCount++;
					return;
				}

				this.CashHandsCount++;
			}
		}

		private void OnSummaryProcessed(TournamentSummaryParseData summary)
		{
			if (summary == null)
				throw new ArgumentNullException("summary");

			lock (this.lockObject)
			{
				if (summary.PlayerDatas == null)
					return;

				// Null when no amounts were recorded from hands of this tournament.
				Dictionary<string, PrizeTotal> dictionary = this.TournamentsTotal.GetValue((long)summary.TournamentId);
				foreach (PlayerTournamentSummaryParseData current in summary.PlayerDatas)
				{
					NicknameRoom nicknameRoom = NicknameRoomExtensions.ToNicknameRoom(current.Nickname, summary.Room);

					PlayerHandsData viewModel = this.LoadedPlayers.GetValue(nicknameRoom);

					// Built from the summary row; it becomes the new entry or is merged into the
					// existing one.
					var playerHandsData = new PlayerHandsData
					{
						Player = nicknameRoom,
						WinningsSummary = PlayerWinningsSummary.FromTournamentSummary(current, summary)
					};

					if (viewModel == null)
					{
						this.Players.Add(viewModel = playerHandsData);
						this.LoadedPlayers.Add(nicknameRoom, viewModel);
					}
					else
					{
						viewModel.Add(playerHandsData);
					}

					// A cached entry replaces the tournament data with a clone and skips the
					// rollback below.
					PlayerStatisticsData cached = Workflow.Get<PsdCache>().FindItem(nicknameRoom);
					if (cached != null)
					{
						viewModel.WinningsSummary.TournamentsWinData =
							cached.WinnningsSummary.TournamentsWinData.Clone();
					}
					else if (dictionary != null)
					{
						PrizeTotal prizeTotal = dictionary.GetValue(nicknameRoom.Nickname);

						if (prizeTotal != null)
						{
							Currencies source = prizeTotal.Currency;
							Currencies currencies = playerHandsData.WinningsSummary.TournamentsWinData.Currency;

							// Amounts are converted from the hand's currency to the summary's;
							// e.g. prizes 50 and bounties 10 give 40, passed with the buy-ins and
							// 0.
							viewModel.WinningsSummary.TournamentsWinData.RollbackTournament(
									CurrencyExtensions.ConvertCurrencies(prizeTotal.Prizes - prizeTotal.Bounties, source, currencies),
									CurrencyExtensions.ConvertCurrencies(prizeTotal.BuyIns, source, currencies),
									0);
						}
					}

					this.PlayerUpdated?.Invoke(viewModel);

					// Marked only after at least one player row, so a summary with no players, or
					// with a null PlayerDatas, leaves the tournament unmarked.
					this.SummariesValues.Add(summary.TournamentId);
				}
			}
		}

		public bool ContainsPlayer(NicknameRoom player)
		{
			lock (this.lockObject)
			{
				return this.LoadedPlayers.ContainsKey(player);
			}
		}

		public void WaitUntilLoaded()
		{
			// Polls every 10 ms and never returns if Load is not called.
			while (this.IsLoaded == false)
			{
				Thread.Sleep(10);
			}
		}

		private void OnStatisticsCleared()
		{
			LogSessions.Main.EnterMethod("PlayersRepository.OnStatisticsCleared");

			lock (this.lockObject)
			{
				// Unlike Reload, the hand counters and IsLoaded keep their values here.
				this.Players.Clear();
				this.LoadedPlayers.Clear();
				this.SummariesValues.Clear();
				this.TournamentsTotal.Clear();
			}

			LogSessions.Main.LeaveMethod("PlayersRepository.OnStatisticsCleared");
		}

		private void OnStatisticsCleared(object args)
		{
			this.OnStatisticsCleared();
		}

		private IComparable GetHandsCount(NicknameRoom player)
		{
			// Players not in the repository count as 0 hands.
			return this.GetPlayer(player)?.HandsCount ?? 0;
		}

		private static PlayerHandsData ReadPlayer(NpgsqlDataReader dr)
		{
			// Columns follow the query: 0 is room_id, 1 nickname, and 2 the winnings summary bytes
			// read by ProtoHelper.
			return new PlayerHandsData
			{
				Player = NicknameRoomExtensions.ToNicknameRoom(dr[1].ToString(), (Rooms) ObjectExtentions.ToInt(dr[0])),
				WinningsSummary = ProtoHelper.Deserialize<PlayerWinningsSummary>((byte[]) dr[2])
			};
		}

		/// <summary>
		/// Amounts from one player's tournament hand, in that hand's currency.
		/// </summary>
		private class PrizeTotal
		{
			public double Prizes;
			public double Bounties;
			public double BuyIns;
			public Currencies Currency;
		}
	}
}
