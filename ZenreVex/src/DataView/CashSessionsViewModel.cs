/*
 * Cash sessions are built from the report hands, filtered to the view's date range, and turned
 * into the list shown. The winnings of the sessions shown are then added up. Choosing a session
 * builds its view model from that session and the players of the base class. Each property raises
 * a change notice when it is set.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Config;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The cash sessions of the chosen players, the latest first, with their winnings added up in
    /// the main currency; the session chosen is shown with its graph and hands.
    /// </summary>
    public class CashSessionsViewModel : SessionsViewModelBase
    {
        private List<CashSession> sessions = new List<CashSession>();
        private WinningsData summary;
        private CashSession selectedSession;
        private CashSessionViewModel selectedSessionViewModel;

        public List<CashSession> Sessions
        {
            get => sessions;
            set
            {
                sessions = value;
                RaisePropertyChanged(nameof(Sessions));
            }
        }

        public WinningsData Summary
        {
            get => summary;
            set
            {
                summary = value;
                RaisePropertyChanged(nameof(Summary));
            }
        }

        public CashSession SelectedSession
        {
            get => selectedSession;
            set
            {
                selectedSession = value;
                RaisePropertyChanged(nameof(SelectedSession));
                // A new view model is built on every set, even for the same session; null clears
                // it.
                SelectedSessionViewModel = value != null ? new CashSessionViewModel(value, Players) : null;
            }
        }

        public CashSessionViewModel SelectedSessionViewModel
        {
            get => selectedSessionViewModel;
            set
            {
                selectedSessionViewModel = value;
                RaisePropertyChanged(nameof(SelectedSessionViewModel));
            }
        }

        protected override void LoadSessions(List<ReportHandData> hands, PlayerStatisticsData psd)
        {
            var currency = ConfigCurrencies.I.MainCurrency;
            // The date range check uses each session's first and last hand dates, and Reverse
            // flips the helper's order.
            var shown = SessionsHelper.GetCashSessions(hands, currency).Where(x => IsInDateRange(x.DateStarts, x.DateEnds)).Reverse().ToList();
            // Only the sessions that passed the filter are totalled; with none, Summary is an
            // empty total in the main currency.
            var total = new WinningsData { Currency = currency };
            shown.ForEach(x => total.Add(x.WinningsData));
            Summary = total;
            Sessions = shown;
        }
    }
}
