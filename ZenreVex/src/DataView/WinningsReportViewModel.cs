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

namespace ZenreVex.DataView
{
    /// <summary>
    /// A report of the player's cash or tournament hands, one row per group its type's policy
    /// gives: the hands that pass the report's filter in its date range, their winnings summed,
    /// rows sorted by the type's sorter or else by title, and the total of all rows.
    /// </summary>
    public class WinningsReportViewModel : ReportViewModel
    {
        private readonly TournamentInfoRepository tournamentInfoRepository;

        private List<WinningsReportRow> rows = new List<WinningsReportRow>();

        private WinningsData total;

        public WinningsReportViewModel(ReportTypes type, bool isTourney, TournamentInfoRepository tournamentInfoRepository)
            : base(type, isTourney)
        {
            this.tournamentInfoRepository = tournamentInfoRepository;
            FirstColumnHeader = type.GetFirstColumnHeader();
            switch (type)
            {
                case ReportTypes.Results:
                    Sorter = new ResultsReportSorter();
                    break;
                case ReportTypes.Positions:
                case ReportTypes.PositionsFullRing:
                    Sorter = new PositionsReportSorter();
                    break;
                case ReportTypes.StackSizes:
                    Sorter = new StacksizeReportSorter();
                    TitleConverter = new StacksizeReportRowTitleConverter();
                    break;
            }
        }

        public string FirstColumnHeader { get; }

        /// <summary>
        /// Null where the titles sort by themselves.
        /// </summary>
        public ICustomSorter Sorter { get; }

        /// <summary>
        /// Null where a title shows as its text.
        /// </summary>
        public IReportRowTitleConverter TitleConverter { get; }

        public List<WinningsReportRow> Rows
        {
            get => rows;
            set
            {
                rows = value;
                RaisePropertyChanged(nameof(Rows));
            }
        }

        public WinningsData Total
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
            RunUpdate((psd, filter, dateRange, token) => GetRows(GetHands(psd, IsTourney, filter, dateRange, tournamentInfoRepository, token), token), ShowRows);
        }

        /// <summary>
        /// The player's cash or tournament hands in date order that pass the filter and lie in the
        /// date range. They are copied under the statistics' lock, as imports add to them; every
        /// hand goes through the filter, which follows session lengths from hand to hand.
        /// </summary>
        internal static List<ReportHandData> GetHands(PlayerStatisticsData psd, bool isTourney, ReportFilter filter, ReportDateRange dateRange,
            TournamentInfoRepository tournamentInfoRepository, CancellationToken token)
        {
            var copy = new PlayerStatisticsData();
            lock (psd)
            {
                copy.ReportHandDatas = psd.ReportHandDatas.Where(x => x.IsTourney == isTourney).ToList();
                if (isTourney)
                {
                    copy.TournamentSummaries = psd.TournamentSummaries.CloneByProto();
                }
            }

            var filterHelper = new ReportFilterHelper(filter, isTourney, copy, tournamentInfoRepository);
            var range = dateRange?.GetDateRange();
            var hands = new List<ReportHandData>();
            foreach (var hand in copy.ReportHandDatas.OrderBy(x => x.Date).ThenBy(x => x.HandId))
            {
                token.ThrowIfCancellationRequested();
                if (filterHelper.ProcessReportHandData(hand) && (range == null || range.Contains(hand.Date)))
                {
                    hands.Add(hand);
                }
            }

            return hands;
        }

        private List<WinningsReportRow> GetRows(List<ReportHandData> hands, CancellationToken token)
        {
            var policy = CreateGroupPolicy();
            var rows = new List<WinningsReportRow>();
            foreach (var group in hands.GroupBy(policy.GetGroup))
            {
                token.ThrowIfCancellationRequested();
                // Hands the policy leaves out, such as full ring hands in the positions report.
                if (group.Key == null)
                {
                    continue;
                }

                var winningsData = CreateWinningsData();
                foreach (var hand in group)
                {
                    winningsData.Add(hand);
                }

                rows.Add(new WinningsReportRow { Title = group.Key, WinningsData = winningsData, ReportHandDatas = group.ToList() });
            }

            if (Sorter != null)
            {
                rows.Sort(Sorter.Compare);
            }
            else
            {
                rows.Sort((x, y) => Comparer.Default.Compare(x.Title, y.Title));
            }

            return rows;
        }

        private void ShowRows(List<WinningsReportRow> rows)
        {
            Total = rows.Aggregate(CreateWinningsData(), (total, row) => total.Add(row.WinningsData));
            Rows = rows;
        }

        /// <summary>
        /// Cash winnings are counted in the main currency, tournament winnings in chips.
        /// </summary>
        private WinningsData CreateWinningsData()
        {
            return new WinningsData
            {
                Currency = ConfigCurrencies.I.MainCurrency,
                AmountUnits = IsTourney ? AmountUnits.Chip : ConfigCurrencies.MainUnits
            };
        }

        /// <summary>
        /// A new policy each pass, as the tables policy follows the hands it has seen.
        /// </summary>
        private IReportGroupPolicy CreateGroupPolicy()
        {
            switch (Type)
            {
                case ReportTypes.Results:
                    return new ResultsReportPolicy();
                case ReportTypes.Rooms:
                    return new RoomsReportPolicy();
                case ReportTypes.Positions:
                    return new PositionsReportPolicy(false);
                case ReportTypes.PositionsFullRing:
                    return new PositionsReportPolicy(true);
                case ReportTypes.MultiTable:
                    return new MultiTableReportPolicy();
                case ReportTypes.FishCount:
                    return new FishCountReportPolicy();
                case ReportTypes.StackSizes:
                    return new StacksizeReportPolicy();
                case ReportTypes.BbAmount:
                    return new BbAmountReportPolicy();
            }

            throw new NotImplementedException();
        }
    }
}
