/*
 * Builds the tournament reports: Update passes RunUpdate a delegate that chains GetTournaments,
 * which selects the player's matching tournaments, into GetRows, which turns them into rows and a
 * total, and a callback that publishes that pair. GetTournaments copies the summaries while
 * holding the lock on the statistics object, so its loop works on that copy with the lock
 * released. The report type given to the constructor fixes the sorter, title converter and header.
 * It also decides in GetRows whether there is one row per tournament or one per group from a
 * policy that CreateGroupPolicy makes anew on each pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A report of the player's tournaments that pass the report's tournament and rebuys filters
    /// and started in its date range, with results in the main currency: one TournamentWinningsRow
    /// per group its type's policy gives, sorted by the type's sorter or else by title, or for the
    /// last tournaments one LastTournamentsReportRow per tournament, the latest first.
    /// </summary>
    public class TournamentsReportViewModel : ReportViewModel
    {
        private readonly TournamentInfoRepository tournamentInfoRepository;

        private IList rows = new List<object>();

        private TournamentsWinData total;

        public TournamentsReportViewModel(ReportTypes type, TournamentInfoRepository tournamentInfoRepository)
            : base(type, true)
        {
            this.tournamentInfoRepository = tournamentInfoRepository;
            // Only three types get a sorter, and only BuyIns gets a title converter; any other
            // type, Rooms among them, leaves both null, so GetRows orders its rows by title.
            switch (type)
            {
                case ReportTypes.TournamentsResults:
                    Sorter = new TournamentTypeSorter();
                    break;
                case ReportTypes.BuyIns:
                    Sorter = new BuyinReportSorter();
                    TitleConverter = new BuyinsReportRowTitleConverter();
                    break;
                case ReportTypes.LastTournaments:
                    Sorter = new TournamentTypeSorter();
                    break;
            }
            // The last tournaments report has no group column, so it takes no header from its
            // type.
            FirstColumnHeader = type == ReportTypes.LastTournaments ? null : type.GetFirstColumnHeader();
        }

        /// <summary>
        /// Null for the last tournaments, which have no group column.
        /// </summary>
        public string FirstColumnHeader { get; }

        public ICustomSorter Sorter { get; }

        public IReportRowTitleConverter TitleConverter { get; }

        /// <summary>
        /// TournamentWinningsRow items, or LastTournamentsReportRow items for the last tournaments.
        /// </summary>
        public IList Rows
        {
            get => rows;
            set
            {
                rows = value;
                RaisePropertyChanged(nameof(Rows));
            }
        }

        public TournamentsWinData Total
        {
            get => total;
            set
            {
                total = value;
                RaisePropertyChanged(nameof(Total));
            }
        }

        public override void Update()
        {
            // The callback receives the tuple GetRows returns and replaces both the total and the
            // rows; each setter raises its own change notification.
            RunUpdate((psd, filter, dateRange, token) => GetRows(GetTournaments(psd, filter, dateRange, tournamentInfoRepository, token)), result =>
            {
                Total = result.Total;
                Rows = result.Rows;
            });
        }

        /// <summary>
        /// The player's tournaments in start order with what is known of each; a tournament never
        /// recorded has no buy-in to count its results by and is left out.
        /// </summary>
        internal static List<(PlayerTournamentSummary Summary, TournamentInfo Info)> GetTournaments(PlayerStatisticsData psd, ReportFilter filter,
            ReportDateRange dateRange, TournamentInfoRepository tournamentInfoRepository, CancellationToken token)
        {
            PlayerTournamentSummaries summaries;
            lock (psd)
            {
                // Cloned so that the loop below, which queries the repository for each summary,
                // runs without holding the lock.
                summaries = psd.TournamentSummaries.CloneByProto();
            }

            // A null date range, or a null range from it, sets no date limit.
            var range = dateRange?.GetDateRange();
            var tournaments = new List<(PlayerTournamentSummary Summary, TournamentInfo Info)>();
            foreach (var summary in summaries.GetAllSummariesSorted())
            {
                token.ThrowIfCancellationRequested();
                var info = tournamentInfoRepository.Get(summary.TournamentId);
                // The null check comes first, so the tournament filter never sees a missing info;
                // rebuys are checked on the summary's count and the date on its start.
                if (info != null && filter.TournamentInfoFilter.Hits(info) && filter.RebuysRange.Contains(summary.RebuysCount) &&
                    (range == null || range.Contains(summary.DateStart)))
                {
                    tournaments.Add((summary, info));
                }
            }

            return tournaments;
        }

        private (IList Rows, TournamentsWinData Total) GetRows(List<(PlayerTournamentSummary Summary, TournamentInfo Info)> tournaments)
        {
            var currency = ConfigCurrencies.I.MainCurrency;
            // Computed before the branch, so both kinds of report get the same total with each
            // selected tournament counted once.
            var total = tournaments.Aggregate(new TournamentsWinData(), (sum, x) => sum.Add(x.Summary, x.Info, currency));
            if (Type == ReportTypes.LastTournaments)
            {
                // Each row's win data is built from its own tournament alone, so rows don't add up
                // to one another.
                return (tournaments.OrderByDescending(x => x.Summary.DateStart).Select(x => new LastTournamentsReportRow
                {
                    Type = TournamentType.FromTournamentInfo(x.Info),
                    TournamentId = x.Summary.TournamentId,
                    DateStart = x.Summary.DateStart,
                    Place = x.Summary.Place,
                    WinningsData = new TournamentsWinData().Add(x.Summary, x.Info, currency)
                }).ToList(), total);
            }

            // Tournaments with equal keys share one row: two with the same key give one row
            // listing both ids, their winnings summed and both places counted.
            var policy = CreateGroupPolicy();
            var rows = new List<TournamentWinningsRow>();
            foreach (var group in tournaments.GroupBy(x => policy.GetGroup(x.Summary, x.Info)))
            {
                var row = new TournamentWinningsRow
                {
                    Title = group.Key,
                    TounamentsIds = group.Select(x => x.Summary.TournamentId).ToList(),
                    WinningsData = new TournamentsWinData(),
                    PlacesData = new TournamentsPlacesData(),
                    Currency = currency
                };
                foreach (var tournament in group)
                {
                    row.WinningsData.Add(tournament.Summary, tournament.Info, currency);
                    row.PlacesData.AddPlace(tournament.Summary.Place);
                }
                rows.Add(row);
            }

            if (Sorter != null)
            {
                rows.Sort(Sorter.Compare);
            }
            else
            {
                rows.Sort((x, y) => Comparer.Default.Compare(x.Title, y.Title));
            }

            return (rows, total);
        }

        private ITournamentSummaryGroupPolicy CreateGroupPolicy()
        {
            switch (Type)
            {
                case ReportTypes.TournamentsResults:
                    return new TournamentTypeReportGroupPolicy();
                case ReportTypes.BuyIns:
                    return new BuyInGroupPolicy();
                case ReportTypes.Rooms:
                    return new RoomsTournamentsReportGroupPolicy();
            }

            // A type without a grouping policy here ends the update with this exception; the last
            // tournaments never get this far, as GetRows returns for them first.
            throw new NotImplementedException();
        }
    }
}
