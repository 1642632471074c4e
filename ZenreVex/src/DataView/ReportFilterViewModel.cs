/*
 * Maps a ReportFilter to one child view model per editable part and back. SetModel replaces every
 * child with a new one built from the given filter. GetModel reads those children, so it needs
 * SetModel to have run first. It changes the passed model's existing TournamentInfoFilter in
 * place, but replaces the hand-data filter and the rebuys range outright.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Edits a report filter: its hand conditions, its tournament conditions and the rebuys range
    /// of tournament reports. SetModel rebuilds every part from the filter.
    /// </summary>
    public class ReportFilterViewModel : ViewModelBase<ReportFilter>
    {
        /// <summary>
        /// Each field is replaced as a whole by SetModel or a setter rather than being edited, so
        /// bindings see a new object.
        /// </summary>
        private ReportHandDataFilterViewModel reportHandDataFilter;
        private RangeViewModel tournamentBuyIn;
        private RangeViewModel tournamentInitialStacksizeInBb;
        private RangeViewModel tournamentTotalPlayers;
        private RangeViewModel tournamentTableSize;
        private Rooms? tournamentRoom;
        private bool tournamentHasBounty;
        private RangeViewModel rebuys;

        public ReportFilterViewModel(ReportFilter model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ReportFilter model)
        {
            // Every tournament criterion is read from this one nested filter.
            var tournamentFilter = model.TournamentInfoFilter;
            ReportHandDataFilter = new ReportHandDataFilterViewModel(model.ReportHandDataFilter);
            TournamentBuyIn = new RangeViewModel(tournamentFilter.BuyIn);
            TournamentInitialStacksizeInBb = new RangeViewModel(tournamentFilter.InitialStacksizeInBb);
            TournamentTotalPlayers = new RangeViewModel(tournamentFilter.TotalPlayers);
            // Unlike the other ranges, table size may not have an infinite upper bound.
            TournamentTableSize = new RangeViewModel(tournamentFilter.TableSize) { IsRightInfinityPossible = false };
            TournamentRoom = tournamentFilter.Room;
            TournamentHasBounty = tournamentFilter.HasBounty;
            // A default rebuys range runs from 0 to infinity, and ReportFilter treats that as not
            // filtering.
            Rebuys = new RangeViewModel(model.RebuysRange);
        }

        public override ReportFilter GetModel(ReportFilter model)
        {
            // This is the model's own nested object, so the assignments below change it in place
            // instead of building a new one.
            var tournamentFilter = model.TournamentInfoFilter;
            // The hand-data filter is swapped for the one its view model builds, not edited in
            // place.
            model.ReportHandDataFilter = ReportHandDataFilter.GetModel();
            tournamentFilter.BuyIn = TournamentBuyIn.GetModel();
            tournamentFilter.InitialStacksizeInBb = TournamentInitialStacksizeInBb.GetModel();
            tournamentFilter.TotalPlayers = TournamentTotalPlayers.GetModel();
            tournamentFilter.TableSize = TournamentTableSize.GetModel();
            tournamentFilter.Room = TournamentRoom;
            tournamentFilter.HasBounty = TournamentHasBounty;
            // The rebuys range is replaced as a whole, like the hand-data filter.
            model.RebuysRange = Rebuys.GetModel();
            return model;
        }

        /// <summary>
        /// Assigning a new child view model raises a change notice, so bound editors rebind to it.
        /// </summary>
        public ReportHandDataFilterViewModel ReportHandDataFilter
        {
            get => reportHandDataFilter;
            set
            {
                reportHandDataFilter = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel TournamentBuyIn
        {
            get => tournamentBuyIn;
            set
            {
                tournamentBuyIn = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel TournamentInitialStacksizeInBb
        {
            get => tournamentInitialStacksizeInBb;
            set
            {
                tournamentInitialStacksizeInBb = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel TournamentTotalPlayers
        {
            get => tournamentTotalPlayers;
            set
            {
                tournamentTotalPlayers = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel TournamentTableSize
        {
            get => tournamentTableSize;
            set
            {
                tournamentTableSize = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Null is any room.
        /// </summary>
        public Rooms? TournamentRoom
        {
            get => tournamentRoom;
            set
            {
                tournamentRoom = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is false when SetModel copies a filter that does not require bounty.
        /// </summary>
        public bool TournamentHasBounty
        {
            get => tournamentHasBounty;
            set
            {
                tournamentHasBounty = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This applies only to tournament reports, and its setter replaces the whole range editor.
        /// </summary>
        public RangeViewModel Rebuys
        {
            get => rebuys;
            set
            {
                rebuys = value;
                RaisePropertyChanged();
            }
        }
    }
}
