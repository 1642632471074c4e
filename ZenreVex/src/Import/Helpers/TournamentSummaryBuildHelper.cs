/*
 * Applies a parsed tournament summary to per-player statistics, but only after a license check.
 * BuildTournamentSummary records the tournament through the repository, then picks players from
 * the summary. For each one it fetches the statistics record, overwrites that player's summary for
 * this tournament and rolls back the returned summary's result. It then records the new prize and
 * cost. License answers are cached in static fields shared by all instances.
 * BuildTournamentSummaryOrCatch does the same work but logs errors instead of throwing them.
 */
using ZenreVex.Poker;

namespace ZenreVex.Import.Helpers
{
    using System;
    using System.Runtime.CompilerServices;

    using ClientServerCommon;

    using Common;

    using Config;

    using DataModel;

    using Database;

    using ParseAndProcess.Entities;

    public class TournamentSummaryBuildHelper
    {
        private readonly IPsdForTournamentSummaryProvider psdProvider;
        private readonly TournamentInfoRepository tournamentInfoRepository;

        public TournamentSummaryBuildHelper(IPsdForTournamentSummaryProvider psdProvider, TournamentInfoRepository tournamentInfoRepository)
        {
            this.psdProvider = psdProvider;
            this.tournamentInfoRepository = tournamentInfoRepository;
        }

        /// <summary>
        /// Once it is non-null it is never read again, but its active flag and end date are still
        /// checked on every call.
        /// </summary>
        private static TrialInfo trialInfo;

        private static SubscriptionInfo subscriptionInfo;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildTournamentSummaryOrCatch(TournamentSummaryParseData summaryData, bool markPsdAsChangedByAutoImport = false)
        {
            try
            {
                this.BuildTournamentSummary(summaryData, markPsdAsChangedByAutoImport);
            }
            catch (Exception e)
            {
                // Nothing is undone here, so players updated before the failure keep their
                // changes.
                LogSessions.Main.LogExceptionUnique("in BuildTournamentSummary", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildTournamentSummary(TournamentSummaryParseData summaryData, bool markPsdAsChangedByAutoImport = false)
        {
            // Without a license, nothing is written, not even the tournament record.
            if (this.CheckLicense(summaryData) == false)
            {
                return;
            }

            string myName = null;

            // The hero name is looked up for this room and may be null when none is configured.
            myName = ConfigHeronames.I.GetHeroname(summaryData.Room);

            TournamentInfo tournament;

            //Программа должна допарсить путем сторонних источников информацию о турнире
            //Если это сделать не удалось, то получаем TournamentInfo без BuyIn
            //При последующих импортах, ушедших сразу в PokerSummariesDataListDatabase, без доп. парсинга данных о турнире, т. е. TournamentInfoDatabase,
            //не найдется ни один TournamentInfo, соответственно никакие данные об игроках не загрузятся.
            //Чтобы это предотвратить, мы будем в случае, если у парсинга был TournamentInfo без BuyIn, его здесь обновлять
            this.tournamentInfoRepository.ImportTournamentSummary(summaryData, out tournament);

            foreach (PlayerTournamentSummaryParseData playerSummaryData in summaryData.PlayerDatas)
            {
                // A blank nickname aborts the rest of the summary, while earlier players stay
                // updated.
                if (string.IsNullOrWhiteSpace(playerSummaryData.Nickname))
                    throw new InvalidOperationException("Nickname can't be null");
                // Other players are skipped only when there are more than two entries, the name is
                // not the hero's, the hero is known or the import is not from PT4, and it is not a
                // satellite. For example, in a nine-player regular tournament only the hero's row
                // is used.
                if (playerSummaryData.IsHero == false && summaryData.PlayerDatas.Count > 2 && playerSummaryData.Nickname != myName && !(myName == null && summaryData.IsImportedFromPT4) && !summaryData.IsSatellite)
                    continue;

                PlayerStatisticsData player = this.psdProvider.GetPsd(playerSummaryData.Nickname, summaryData.Room, summaryData.TournamentId);
                PlayerTournamentSummary playerSummary;
                Currencies tournamentsCurrency;

                player.TournamentSummaries.OverwriteSummary(summaryData.TournamentId, playerSummaryData, summaryData.StartDate, out playerSummary);
                // A rollback needs a known buy-in to work out the money invested. Without one, the
                // new result is added with no rollback.
                if (playerSummary != null && tournament != null && tournament.BuyIn.HasValue)
                {
                    // Amounts are converted from the tournament's currency into the currency that
                    // the player's totals are kept in.
                    tournamentsCurrency = player.WinnningsSummary.TournamentsWinData.Currency;

                    double? totalMoneyInvested = playerSummary.TotalMoneyInvested(tournament);

                    player.WinnningsSummary.TournamentsWinData.RollbackTournament(
                        (playerSummary.Prize - playerSummary.Bounties).ConvertCurrencies(tournament.Currency, tournamentsCurrency),
                        (totalMoneyInvested.HasValue ?
                        totalMoneyInvested.Value
                        : 0d).ConvertCurrencies(tournament.Currency, tournamentsCurrency),

                        0);
                }

                // The cost is the buy-in with rake times the number of entries, e.g. 10 with 3
                // entries counts as 30.
                player.WinnningsSummary.TournamentsWinData.OnFinishedTournament(
                    playerSummaryData.Prize,
                    summaryData.BuyInWithRake.ConvertCurrencies(summaryData.Currency, player.WinnningsSummary.TournamentsWinData.Currency) * playerSummaryData.EntriesCount);

                if (markPsdAsChangedByAutoImport)
                    player.IsChangedByAutoImport = true;
                // In a satellite, rows are processed in order until the hero's row, so rows after
                // it are ignored.
                if (summaryData.IsSatellite && playerSummaryData.Nickname == myName)
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckLicense(TournamentSummaryParseData summaryData)
        {
            // The same decryptor is used to read both the trial and the subscription answers.
            var streamDecryptor = global::Common.Workflow.Get<IEncryptedMessageSender>().Decryptor;

            if (trialInfo == null)
            {
                trialInfo = LicenseProvider.TrialInfoAnswer?.TrialInfo(streamDecryptor);
            }

            // A trial that has ended or is inactive falls through to the subscription check.
            if (trialInfo != null && trialInfo.IsActive && trialInfo.DateEnds > DateTime.Now)
            {
                return true;
            }

            if (subscriptionInfo == null)
            {
                var licenseInfoAnswer = LicenseProvider.LicenseInfoAnswer;
                // With no answer yet, the field stays null and the lookup is retried on the next
                // call.
                subscriptionInfo = licenseInfoAnswer != null
                    ? licenseInfoAnswer.SubscriptionInfo(streamDecryptor)
                    : null;
            }

            // For example, a buy-in of 5.5 becomes 550 cents and passes with a limit of 550.
            if (subscriptionInfo != null)
            {
                // The limit is inclusive and held in cents, as for the HUD's stake check.
                return summaryData.BuyIn * 100D <= subscriptionInfo.MaxBuyinInCents;
            }

            // With no active trial and no subscription, the summary is refused.
            return false;
        }
    }
}
