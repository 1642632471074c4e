/*
 * Load builds the tournament graph by walking the tournaments in start order, adding each known
 * one to a running TournamentsWinData and recording a point with its running completed count and
 * net won. It also tracks the lowest and highest net won for the vertical range. It then publishes
 * Graph and Summary and loads the hands graph. The hands graph's reload request is forwarded
 * through ReloadRequested, and Reload just runs Load again. IsLoading is set to true at the start
 * of Load and to false at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The win graph of a list of tournaments: net won (prizes less buy-ins, in the given
    /// currency) added up tournament by tournament in date order, with their summary, and the
    /// graph of the hands played in them. A tournament whose buy-in was never recorded has no
    /// point.
    /// </summary>
    public class TournamentsWinGraphViewModel : ObservableObject, IRequireLoad
    {
        private readonly List<PlayerTournamentSummary> tournaments;
        private readonly Currencies currency;

        private WinGraphViewModel graph;
        private TournamentWinGraphSummary summary;
        private bool isLoading = true;

        public event Action ReloadRequested;

        public TournamentsWinGraphViewModel(List<PlayerTournamentSummary> tournaments, List<ReportHandData> hands, Currencies currency)
        {
            this.tournaments = tournaments;
            this.currency = currency;
            HandsGraph = new WinGraphReportViewModel(hands, true);
            // Invoked through a lambda, so handlers added to ReloadRequested after construction
            // still get the hands graph's requests.
            HandsGraph.ReloadRequested += () => ReloadRequested?.Invoke();
        }

        public WinGraphReportViewModel HandsGraph { get; }

        public WinGraphViewModel Graph
        {
            get => graph;
            set
            {
                graph = value;
                RaisePropertyChanged(nameof(Graph));
            }
        }

        public TournamentWinGraphSummary Summary
        {
            get => summary;
            set
            {
                summary = value;
                RaisePropertyChanged(nameof(Summary));
            }
        }

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public void Load()
        {
            IsLoading = true;

            var tournamentInfoRepository = Workflow.GetOrThrow<TournamentInfoRepository>();
            var winData = new TournamentsWinData();
            // The leading empty point puts the line's start at zero tournaments and zero net won.
            var points = new List<WinGraphPoint> { new WinGraphPoint() };
            // Both start at zero, so the vertical range always holds zero: net won of 5 then 12
            // gives a range of 0 to 12.
            double min = 0, max = 0;
            foreach (var tournament in tournaments.OrderBy(x => x.DateStart))
            {
                var info = tournamentInfoRepository.Get(tournament.TournamentId);
                if (info == null)
                {
                    continue;
                }

                winData.Add(tournament, info, currency);
                // The horizontal position is the running completed count kept by the win data, not
                // the number of points added.
                points.Add(new WinGraphPoint { Date = tournament.DateStart, HandsCount = winData.CompletedTournamentsCount, AmountWon = winData.NetWon });
                min = Math.Min(min, winData.NetWon);
                max = Math.Max(max, winData.NetWon);
            }

            // The zero point takes the first tournament's date; with no known tournament it keeps
            // the default date, and so do both summary dates.
            points[0].Date = points.Count > 1 ? points[1].Date : default(DateTime);
            // Only the amount won line is left to its default; the all-in EV and showdown lines
            // are turned off.
            var options = new WinGraphOptions { ShowAllinEv = false, ShowAmountWonAtSd = false, ShowAmountWonWithoutSd = false };
            Graph = new WinGraphViewModel(points, WinGraphHelper.GridLines(0, winData.CompletedTournamentsCount), WinGraphHelper.GridLines(min, max),
                Properties.Poker.Tournaments, currency.ToAbbreviation(), new Range(0, winData.CompletedTournamentsCount), new Range(min, max), options);
            Summary = new TournamentWinGraphSummary
            {
                DateStarts = points.Count > 1 ? points[1].Date : default(DateTime),
                DateEnds = points[points.Count - 1].Date,
                WinData = winData
            };
            HandsGraph.Load();

            IsLoading = false;
        }

        public void Reload()
        {
            Load();
        }
    }
}
