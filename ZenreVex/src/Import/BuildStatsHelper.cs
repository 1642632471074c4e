/*
 * Turns each imported hand into per-player statistics updates held in the shared PsdCache.
 * HandleHand checks the license and skips Omaha hands, and play-money hands when the config says
 * so. It then asks BuildStatsDataHelper for per-player filter results and applies them through the
 * static Update methods while holding a lock on each player's cached object. When the player is
 * the configured hero, each other player in the hand also gets hero-facing filter stats.
 * HandleHand tracks the highest hand id seen and a built-hands count, which SaveProgress later
 * adds to a database counter and resets.
 */
#region using

using System;
using System.Linq;
using Common;
using ClientServerCommon;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Properties;

#endregion

namespace ZenreVex.Import
{
    public class BuildStatsHelper
    {
        /// <summary>
        /// Shared per-player statistics objects; HandleHand locks each item it takes from here
        /// while updating it.
        /// </summary>
        public readonly PsdCache PsdCache;
        private readonly BuildStatsDataHelper _buildStatsDataHelper;
        private readonly PreparedFiltersRepository _preparedFiltersRepository;
        private readonly PlayersBaseStatsRepository _playersBaseStatsRepository;
        private readonly TournamentInfoRepository _tournamentInfoRepository;
        private readonly ProcessedSummariesProvider _processedSummariesProvider;

        public BuildStatsHelper(PsdCache psdCache, BuildStatsDataHelper buildStatsDataHelper, PreparedFiltersRepository preparedFiltersRepository, PlayersBaseStatsRepository playersBaseStatsRepository, TournamentInfoRepository tournamentInfoRepository, ProcessedSummariesProvider processedSummariesProvider)
        {
            PsdCache = psdCache;
            _buildStatsDataHelper = buildStatsDataHelper;
            _preparedFiltersRepository = preparedFiltersRepository;
            _playersBaseStatsRepository = playersBaseStatsRepository;
            _tournamentInfoRepository = tournamentInfoRepository;
            _processedSummariesProvider = processedSummariesProvider;
        }

        /// <summary>
        /// Highest IdInDatabase passed to HandleHand, including hands skipped by the license or
        /// game filters; it only grows and is not reset in this class.
        /// </summary>
        public int MaxImportedHandId;

        /// <summary>
        /// Hands with built stats since the last SaveProgress call that passed its
        /// MaxImportedHandId check.
        /// </summary>
        public int HandsBuiltCount;

        public void HandleHand(Hand hand, bool updateCachedDatas = false, bool markPsdAsChangedByAutoImport = false)
        {
            try
            {
                // The license result is reused below for the tournament import, so an unlicensed
                // hand reaches neither the stats nor the tournament repository but still advances
                // MaxImportedHandId.
                var isLicensed = IsLicensed(hand);
                if (isLicensed && !hand.IsOmaha && !(hand.Currency == Currencies.PlayMoney && ConfigStatsBuilding.I.ExcludePlayMoneyHandsFromStats))
                {
                    //получаем информацию о текущих предустановленных фильтрах
                    var fg = _preparedFiltersRepository.GetFiltersGraphToImport(hand.GameType);
                    // The filter graph and the groups both come for the hand's game type; a null
                    // result from GetBuildStatsHandData leaves the hand uncounted and unpublished.
                    var filterGroups = _preparedFiltersRepository.GetFilterGroupsToImport(hand.GameType);

                    //получаем даные для построения статистики
                    var buildStatsHandData = _buildStatsDataHelper.GetBuildStatsHandData(hand, filterGroups, fg);

                    //получили текущию информацию
                    if (buildStatsHandData != null)
                    {
                        //обновляем ранее подготовленную статистику
                        foreach (var playerData in buildStatsHandData.PlayerDatas)
                        {
                            // Every update in this block, and the PsdChanged publish, runs while
                            // the player's cached object is locked, so any other caller locking
                            // the same object waits.
                            var psd = PsdCache.GetItem(playerData.Player);
                            lock (psd)
                            {
                                //обновляем статистику
                                UpdateFiltersData(psd, playerData, hand, updateCachedDatas);

                                // The auto-import flag is only set here, never cleared.
                                if (markPsdAsChangedByAutoImport)
                                    psd.IsChangedByAutoImport = true;

                                //обновляем отчет по рукам
                                UpdateReportHandData(psd, hand.FindPlayer(playerData.Player.Nickname), hand, _playersBaseStatsRepository);

                                // The cash and tournament updates each return early for the other
                                // kind of hand, so only one of them changes psd.
                                UpdateCashWinData(psd, hand.FindPlayer(playerData.Player.Nickname), hand);
                                UpdateTournamentWinnings(psd, hand.FindPlayer(playerData.Player.Nickname), hand);

                                // Listeners are notified only when cached data is being updated
                                // and the player matched at least one filter; the event carries
                                // the FilterDatas keys as the changed filter ids.
                                if (updateCachedDatas && playerData.FilterDatas.Count > 0)
                                {
                                    Workflow.EventAggregator.GetEvent<PsdChanged>().Publish(new PsdChangedEventArgs
                                    {
                                        GameTypeOption = hand.GameTypeOption,
                                        Psd = psd,
                                        Player = psd.Player,
                                        ChangedFiltersIds = playerData.FilterDatas.Keys.ToList(),
                                        GameType = hand.GameType,
                                        Hand = hand,
                                        PlayerCheckData = playerData
                                    });
                                }
                            }

                            // When the hand has no configured hero, the comparison is against
                            // null.
                            if (playerData.Player.Nickname == hand.HeroPlayerByConfig?.Nickname)
                            {
                                //обновляем герои-статистику
                                foreach (var nick in hand.Players.Select(x => x.Nickname).NotEqual(hand.HeroPlayerByConfig.Nickname))
                                {
                                    // As in the block above, these opponent updates are taken
                                    // under a lock on the opponent's object.
                                    var psdOppForHerosOpp = PsdCache.GetItem(nick.ToNicknameRoom(hand.Room));
                                    lock (psdOppForHerosOpp)
                                    {
                                        //обновляем херои-фильтра
                                        foreach (var fd in playerData.FilterDatas.Where(x => x.Value.HitCaseOpp.Opp))
                                        {
                                            // Hero-facing stats are kept under the filter key and
                                            // game type option id, apart from the opponent's own
                                            // filter stats.
                                            var herosFilterStatData = psdOppForHerosOpp.GetHerosFilterStatDataOrCreate(fd.Key, hand.GameTypeOption.Id);
                                            psdOppForHerosOpp.UpdateFilterStat(herosFilterStatData,
                                                fd.Value.Do(x =>
                                                {
                                                    // IsVsHero is true only when there is a hit action
                                                    // and this opponent either made the previous
                                                    // non-fold action or is among the villains left in
                                                    // the hand.
                                                    x.IsVsHero = x.HitedAction != null &&
                                                                 (x.HitedAction.PreviousNonFoldAction?.Nickname == nick ||
                                                                  x.HitedAction.VillainsLeftInHand.Contains(nick));
                                                }));
                                            if (updateCachedDatas)
                                            {
                                                psdOppForHerosOpp.UpdateCachedHerosFilterStatData(fd.Key, hand.GameTypeOption.Id, fd.Value);
                                            }
                                        }

                                        // Counts the hand once for each opponent, with the hero's
                                        // win in big blinds; for example, 3.0 won at a 0.5 blind
                                        // adds 6.
                                        psdOppForHerosOpp.GetHerosGameTypeDateOrCreate(hand.GameTypeOption.Id).IncrementHandsCount(1).IncrementAmountWon(playerData.AmountWon/hand.BBAmount);
                                    }
                                }
                            }
                        }

                        // Counted once per hand that produced build data, however many players
                        // were updated.
                        HandsBuiltCount++;
                        Workflow.EventAggregator.GetEvent<HandHistoryProcessed>().Publish(hand);
                    }
                }

                //фиксируем, до какогоидентификатора руки мы обработали и записали в журнал
                MaxImportedHandId = Math.Max(MaxImportedHandId, hand.IdInDatabase);

                // The room's configured hero name is overwritten and saved only when the hand
                // names a different hero, so repeated hands cause no config writes.
                if (hand.Heroname != null && ConfigHeronames.I.GetHeroname(hand.Room) != hand.Heroname)
                {
                    ConfigHeronames.I.SetHeroname(hand.Room, hand.Heroname);
                    ConfigHeronames.I.Save();
                }

                // Tournament info is imported for licensed tourney hands even when Omaha or
                // play-money filtering skipped the stats.
                if (hand.IsTourney && isLicensed)
                    _tournamentInfoRepository.ImportHand(hand);
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by an event listener, is wrapped with its
                // hand, logged as a warning and rethrown, so the caller learns which hand failed.
                var handlingException = new HandHandlingException(hand, ex);
                LogSessions.Import.LogExceptionUnique("in BuildStratsHelper.Handlehand", handlingException, null, Level.Warning);
                throw handlingException;
            }
        }

        /// <summary>
        /// Adds the pending built-hands count to the persisted counter and zeroes it; while
        /// MaxImportedHandId is 0 or less, nothing is written and the count keeps growing.
        /// </summary>
        public void SaveProgress()
        {
            if (MaxImportedHandId > 0)
            {
                DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, HandsBuiltCount);
                HandsBuiltCount = 0;
            }
        }

        /// <summary>
        /// PokerMaster hands are checked against subscription and trial info decrypted on every
        /// call; other rooms go through LicenseProvider.Hits with cached info.
        /// </summary>
        public static bool IsLicensed(Hand hand)
        {
            var dec = Workflow.Get<IEncryptedMessageSender>().Decryptor;
            if (hand.Room == Rooms.PokerMaster)
                return PokerMasterLicenseProvider.HitsLicense(hand, PokerMasterLicenseProvider.PokerMasterLicenseAnswer?.PokerMasterSubscriptionInfo(dec),
                    PokerMasterLicenseProvider.PokerMasterLicenseAnswer?.TrialInfo(dec));

            // The trial and subscription info are decrypted once and then reused by all instances;
            // while an answer is still null, the ?? retries on the next call.
            return LicenseProvider.Hits(hand, _ti ?? (_ti = LicenseProvider.TrialInfoAnswer?.TrialInfo(dec)), _si ?? (_si = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(dec)));
        }

        /// <summary>
        /// Applies one tourney hand to the player's tournament winnings and per-tournament summary;
        /// cash hands return at once.
        /// </summary>
        public void UpdateTournamentWinnings(PlayerStatisticsData psd, PlayerInHand player, Hand hand)
        {
            if (!hand.IsTourney)
                return;

            psd.WinnningsSummary.TournamentsWinData.HandsCount++;

            // Once a summary for this tournament has been processed, rebuys and finishing results
            // are not taken from hands, while hand counts and bounties still are.
            var summaryBuilt = _processedSummariesProvider.IsSummaryBuilt(hand.TournamentInfo.TournamentId);

            if (!summaryBuilt && player.TournamentInfo.DidRebuy)
            {
                psd.TournamentSummaries.IncrementRebuys(hand.TournamentInfo.TournamentId, player.TournamentInfo.RebuysCount);
                psd.WinnningsSummary.TournamentsWinData.OnDidRebuy(player.TournamentInfo.RebuyAmount, player.TournamentInfo.RebuysCount);
            }

            // Bounties are added on every hand that carries one, whether or not the summary is
            // built, with 0 passed for the prize and place fields.
            if (player.TournamentInfo.Bounty > 0d)
            {
                psd.WinnningsSummary.TournamentsWinData.AddBounty(player.TournamentInfo.Bounty, hand.TournamentInfo.BuyInWithRake);
                psd.TournamentSummaries.UpdateSummary(hand.TournamentInfo.TournamentId, 0d, 0, player.TournamentInfo.Bounty);
            }

            if (!summaryBuilt && player.TournamentInfo.LeftTournament)
            {
                // For tournaments paid in points, the buy-in is counted as 0, so only the prize
                // enters the winnings.
                psd.WinnningsSummary.TournamentsWinData.OnFinishedTournament(player.TournamentInfo.Prize,
                    hand.TournamentInfo.Currency == Currencies.Points ? 0d : hand.TournamentInfo.BuyInWithRake);
                psd.TournamentSummaries.UpdateSummary(hand.TournamentInfo.TournamentId, player.TournamentInfo.Prize, player.TournamentInfo.Place, 0d);
            }

            // Hand count and dates are updated for every tourney hand.
            psd.TournamentSummaries.UpdateHandsCountAndDates(hand);
        }

        private static readonly object Lockobj = new object();
        #region Statics

        /// <summary>
        /// Folds each filter result into the stat found or created by filter short id and game type
        /// option id, and into the cached copy when updateCachedDatas is set. Then it counts the
        /// hand once for the game type and in TotalHandsCount.
        /// </summary>
        public static void UpdateFiltersData(PlayerStatisticsData psd, PlayerCheckData playerData, Hand hand, bool updateCachedDatas)
        {
            foreach (var filterData in playerData.FilterDatas)
            {
                var filterStatData = psd.GetFilterStatDataOrCreateByShortId(filterData.Value.FilterShortId, hand.GameTypeOption.Id);

                psd.UpdateFilterStat(filterStatData, filterData.Value);

                if (updateCachedDatas)
                {
                    psd.UpdateCachedFilterStatData(filterData.Value.FilterShortId, hand.GameTypeOption.Id, filterData.Value);
                }
            }

            // The win is stored in big blinds; for example, AmountWon 1.5 at a 0.25 blind adds 6.
            psd.GetGameTypeDateOrCreate(hand.GameTypeOption.Id).IncrementHandsCount(1).IncrementAmountWon(playerData.AmountWon / hand.BBAmount);

            psd.TotalHandsCount++;
        }

        /// <summary>
        /// Adds one report row built from the hand, the player and the hand's database id; the
        /// repository is passed through to ReportHandData.FromHand.
        /// </summary>
        public static void UpdateReportHandData(PlayerStatisticsData psd, PlayerInHand player, Hand hand, PlayersBaseStatsRepository baseStatsRepository)
        {
            psd.Add(ReportHandData.FromHand(hand, player, hand.IdInDatabase, baseStatsRepository));

        }

        public static void UpdateCashWinData(PlayerStatisticsData psd, PlayerInHand player, Hand hand)
        {
            if (!hand.IsTourney)
            {
                // Money values are converted from the hand's currency to the configured main
                // currency, while the big-blind values stay plain ratios; AllinEv adds
                // AllInEvDiff, so losing 10 with a diff of 6 records -4.
                psd.IncrementCashWinData(new PlayerStatisticsWinData
                {
                    NetWon = player.AmountWonInHand.ConvertCurrencies(hand.Currency, ConfigCurrencies.I.MainCurrency),
                    AllinEv = (player.AmountWonInHand + player.AllInEvDiff).ConvertCurrencies(hand.Currency, ConfigCurrencies.I.MainCurrency),
                    NetWonInBB = player.AmountWonInHand / hand.BBAmount,
                    AllinEvInBB = (player.AmountWonInHand + player.AllInEvDiff) / hand.BBAmount,
                    NetWonFromHero = player.AmountWonFromHero.ConvertCurrencies(hand.Currency, ConfigCurrencies.I.MainCurrency),
                    HandsCount = 1
                });
            }
        }

        /// <summary>
        /// Cached by IsLicensed for rooms other than PokerMaster and shared by all instances.
        /// </summary>
        private static SubscriptionInfo _si;
        private static TrialInfo _ti;
        #endregion
    }
}
