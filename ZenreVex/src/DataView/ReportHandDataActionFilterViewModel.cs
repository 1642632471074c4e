/*
 * Holds an editable copy of a report hand filter's action conditions for the view. SetModel copies
 * the model's lists into observable collections and its single values into properties that raise
 * change notifications. The toggle commands add or remove one row at a time, and GetModel writes
 * everything back into a model as new lists. The Available lists supply the choices a view offers:
 * None is dropped from the row lists, and a null is added last to the nullable ones. ToFilterCells
 * reads a model passed to it, not this view model's state, and yields one removable summary cell
 * for each condition that is set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Edits the action conditions of a report's hand filter: the action rows chosen per street
    /// (an empty list lets every hand through), the preflop action faced, the all-in and last
    /// streets and the players on the flop (null lets every hand through).
    /// </summary>
    public class ReportHandDataActionFilterViewModel : ViewModelBase<ReportHandDataActionFilter>
    {
        private Streets? allInStreet;
        private Streets? lastStreet;
        private PlayersCountOnFlop? playersCountOnFlop;
        /// <summary>
        /// Each flag belongs to one street's rows; ToFilterCells shows it only when that street has
        /// rows, and clearing that street's cell resets it to false.
        /// </summary>
        private bool isLastPlayersActionOnStreetPreflop;
        private bool isLastPlayersActionOnStreetFlop;
        private bool isLastPlayersActionOnStreetTurn;
        private bool isLastPlayersActionOnStreetRiver;

        public ReportHandDataActionFilterViewModel(ReportHandDataActionFilter model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// None is filtered out so it cannot be chosen as a row; each instance builds this list
        /// once, in the order EnumHelper returns the values.
        /// </summary>
        public List<PreflopActionRows> AvailablePreflopActionRows { get; } = EnumHelper.GetValues<PreflopActionRows>().Where(x => x != Poker.PreflopActionRows.None).ToList();

        public List<PostflopActionRows> AvailablePostflopActionRows { get; } = EnumHelper.GetValues<PostflopActionRows>().Where(x => x != PostflopActionRows.None).ToList();

        /// <summary>
        /// Nothing is filtered out of this list, unlike the two row lists.
        /// </summary>
        public List<PreflopActionFacing> AvailablePreflopActionFacing { get; } = EnumHelper.GetValues<PreflopActionFacing>().ToList();

        /// <summary>
        /// Null, the last entry, is no condition.
        /// </summary>
        public List<Streets?> AvailableStreets { get; } = EnumHelper.GetValues<Streets>().Cast<Streets?>().Concat(new Streets?[] { null }).ToList();

        /// <summary>
        /// Built the same way as AvailableStreets: every value, then null last for no condition.
        /// </summary>
        public List<PlayersCountOnFlop?> AvailablePlayersCountsOnFlop { get; } = EnumHelper.GetValues<PlayersCountOnFlop>().Cast<PlayersCountOnFlop?>().Concat(new PlayersCountOnFlop?[] { null }).ToList();

        /// <summary>
        /// These collections are never replaced, since the properties are get-only; Fill clears and
        /// refills them and Toggle edits them, so bindings to them stay attached.
        /// </summary>
        public ObservableCollection<PreflopActionRows> PreflopActionRows { get; } = new ObservableCollection<PreflopActionRows>();

        public ObservableCollection<PostflopActionRows> FlopActionRows { get; } = new ObservableCollection<PostflopActionRows>();

        public ObservableCollection<PostflopActionRows> TurnActionRows { get; } = new ObservableCollection<PostflopActionRows>();

        public ObservableCollection<PostflopActionRows> RiverActionRows { get; } = new ObservableCollection<PostflopActionRows>();

        public ObservableCollection<PreflopActionFacing> PreflopActionFacing { get; } = new ObservableCollection<PreflopActionFacing>();

        /// <summary>
        /// Each adds its parameter to its list, or removes it when the list holds it.
        /// </summary>
        public ICommand TogglePreflopActionRowCommand => new RelayCommand<PreflopActionRows>(x => Toggle(PreflopActionRows, x));

        /// <summary>
        /// Each read of these properties builds a new RelayCommand; they hold no state, so every
        /// instance toggles the same collection.
        /// </summary>
        public ICommand ToggleFlopActionRowCommand => new RelayCommand<PostflopActionRows>(x => Toggle(FlopActionRows, x));

        public ICommand ToggleTurnActionRowCommand => new RelayCommand<PostflopActionRows>(x => Toggle(TurnActionRows, x));

        public ICommand ToggleRiverActionRowCommand => new RelayCommand<PostflopActionRows>(x => Toggle(RiverActionRows, x));

        public ICommand TogglePreflopActionFacingCommand => new RelayCommand<PreflopActionFacing>(x => Toggle(PreflopActionFacing, x));

        /// <summary>
        /// The setters raise PropertyChanged even when the value has not changed.
        /// </summary>
        public Streets? AllInStreet
        {
            get => allInStreet;
            set
            {
                allInStreet = value;
                RaisePropertyChanged();
            }
        }

        public Streets? LastStreet
        {
            get => lastStreet;
            set
            {
                lastStreet = value;
                RaisePropertyChanged();
            }
        }

        public PlayersCountOnFlop? PlayersCountOnFlop
        {
            get => playersCountOnFlop;
            set
            {
                playersCountOnFlop = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set, a hand's row must be one of the chosen rows; clear, it need only start with one.
        /// </summary>
        public bool IsLastPlayersActionOnStreetPreflop
        {
            get => isLastPlayersActionOnStreetPreflop;
            set
            {
                isLastPlayersActionOnStreetPreflop = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLastPlayersActionOnStreetFlop
        {
            get => isLastPlayersActionOnStreetFlop;
            set
            {
                isLastPlayersActionOnStreetFlop = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLastPlayersActionOnStreetTurn
        {
            get => isLastPlayersActionOnStreetTurn;
            set
            {
                isLastPlayersActionOnStreetTurn = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLastPlayersActionOnStreetRiver
        {
            get => isLastPlayersActionOnStreetRiver;
            set
            {
                isLastPlayersActionOnStreetRiver = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The model's lists must not be null, because Fill enumerates them; the collections are
        /// refilled in place so that bound views see the change.
        /// </summary>
        public override void SetModel(ReportHandDataActionFilter model)
        {
            Fill(PreflopActionRows, model.PreflopActionRows);
            Fill(FlopActionRows, model.FlopActionRows);
            Fill(TurnActionRows, model.TurnActionRows);
            Fill(RiverActionRows, model.RiverActionRows);
            Fill(PreflopActionFacing, model.PreflopActionFacing);
            // Single values go through the property setters so that each one raises
            // PropertyChanged.
            AllInStreet = model.AllInStreet;
            LastStreet = model.LastStreet;
            PlayersCountOnFlop = model.PlayersCountOnFlop;
            IsLastPlayersActionOnStreetPreflop = model.IsLastPlayersActionOnStreetPreflop;
            IsLastPlayersActionOnStreetFlop = model.IsLastPlayersActionOnStreetFlop;
            IsLastPlayersActionOnStreetTurn = model.IsLastPlayersActionOnStreetTurn;
            IsLastPlayersActionOnStreetRiver = model.IsLastPlayersActionOnStreetRiver;
        }

        /// <summary>
        /// Fills the given model in place and returns it; ToList gives the model its own lists, so
        /// later toggles here do not change it.
        /// </summary>
        public override ReportHandDataActionFilter GetModel(ReportHandDataActionFilter model)
        {
            model.PreflopActionRows = PreflopActionRows.ToList();
            model.FlopActionRows = FlopActionRows.ToList();
            model.TurnActionRows = TurnActionRows.ToList();
            model.RiverActionRows = RiverActionRows.ToList();
            model.PreflopActionFacing = PreflopActionFacing.ToList();
            model.AllInStreet = AllInStreet;
            model.LastStreet = LastStreet;
            model.PlayersCountOnFlop = PlayersCountOnFlop;
            model.IsLastPlayersActionOnStreetPreflop = IsLastPlayersActionOnStreetPreflop;
            model.IsLastPlayersActionOnStreetFlop = IsLastPlayersActionOnStreetFlop;
            model.IsLastPlayersActionOnStreetTurn = IsLastPlayersActionOnStreetTurn;
            model.IsLastPlayersActionOnStreetRiver = IsLastPlayersActionOnStreetRiver;
            return model;
        }

        /// <summary>
        /// One chip per action condition the filter sets, as "Flop: XC, XR"; rows that must be the
        /// player's last action on the street are marked "(last action)". Each chip's action
        /// clears that condition, the street's rows together with their last-action flag.
        /// </summary>
        public IEnumerable<ReportFilterCellViewModel> ToFilterCells(ReportHandDataActionFilter filter)
        {
            // A null filter yields no cells.
            if (filter == null)
            {
                yield break;
            }

            // Cells come in a fixed order: preflop action faced, then preflop, flop, turn and
            // river rows, then all-in street, last street and players on the flop. The facing cell
            // never carries the last-action mark.
            if (filter.PreflopActionFacing.Count > 0)
            {
                // The clear action reaches the filter through f.ReportHandDataFilter.ActionFilter,
                // so it edits the filter held there, which need not be the filter argument this
                // text was built from.
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.PreflopActionFacing}: {string.Join(", ", filter.PreflopActionFacing)}", f => f.ReportHandDataFilter.ActionFilter.PreflopActionFacing.Clear());
            }

            if (filter.PreflopActionRows.Count > 0)
            {
                yield return new ReportFilterCellViewModel(GetRowsText(ZenreVex.Properties.Poker.Preflop, filter.PreflopActionRows, filter.IsLastPlayersActionOnStreetPreflop), f =>
                {
                    f.ReportHandDataFilter.ActionFilter.PreflopActionRows.Clear();
                    // Resetting the flag together with the rows leaves no flag set on a street
                    // that has no rows.
                    f.ReportHandDataFilter.ActionFilter.IsLastPlayersActionOnStreetPreflop = false;
                });
            }

            if (filter.FlopActionRows.Count > 0)
            {
                yield return new ReportFilterCellViewModel(GetRowsText(ZenreVex.Properties.Poker.Flop, filter.FlopActionRows, filter.IsLastPlayersActionOnStreetFlop), f =>
                {
                    f.ReportHandDataFilter.ActionFilter.FlopActionRows.Clear();
                    f.ReportHandDataFilter.ActionFilter.IsLastPlayersActionOnStreetFlop = false;
                });
            }

            if (filter.TurnActionRows.Count > 0)
            {
                yield return new ReportFilterCellViewModel(GetRowsText(ZenreVex.Properties.Poker.Turn, filter.TurnActionRows, filter.IsLastPlayersActionOnStreetTurn), f =>
                {
                    f.ReportHandDataFilter.ActionFilter.TurnActionRows.Clear();
                    f.ReportHandDataFilter.ActionFilter.IsLastPlayersActionOnStreetTurn = false;
                });
            }

            if (filter.RiverActionRows.Count > 0)
            {
                yield return new ReportFilterCellViewModel(GetRowsText(ZenreVex.Properties.Poker.River, filter.RiverActionRows, filter.IsLastPlayersActionOnStreetRiver), f =>
                {
                    f.ReportHandDataFilter.ActionFilter.RiverActionRows.Clear();
                    f.ReportHandDataFilter.ActionFilter.IsLastPlayersActionOnStreetRiver = false;
                });
            }

            // The value is shown through the enum's ToString, so the cell reads the value's name
            // after the resource label.
            if (filter.AllInStreet != null)
            {
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.AllInStreet}: {filter.AllInStreet.Value}", f => f.ReportHandDataFilter.ActionFilter.AllInStreet = null);
            }

            if (filter.LastStreet != null)
            {
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.LastStreet}: {filter.LastStreet.Value}", f => f.ReportHandDataFilter.ActionFilter.LastStreet = null);
            }

            if (filter.PlayersCountOnFlop != null)
            {
                yield return new ReportFilterCellViewModel($"{ZenreVex.Properties.Poker.PlayersCountOnFlop}: {filter.PlayersCountOnFlop.Value}", f => f.ReportHandDataFilter.ActionFilter.PlayersCountOnFlop = null);
            }
        }

        private static string GetRowsText<T>(string street, List<T> rows, bool isLastAction)
        {
            // Rows print through their ToString. For example, street "Flop" with rows [XC, XR]
            // gives "Flop: XC, XR"; with isLastAction set, the LastAction resource text follows in
            // parentheses.
            var text = $"{street}: {string.Join(", ", rows)}";
            return isLastAction ? $"{text} ({ZenreVex.Properties.Poker.LastAction})" : text;
        }

        private static void Toggle<T>(ObservableCollection<T> collection, T value)
        {
            // Remove returns false when the value is absent, so a single call either removes an
            // entry or appends the value at the end; a value held twice loses only its first copy.
            if (!collection.Remove(value))
            {
                collection.Add(value);
            }
        }

        private static void Fill<T>(ObservableCollection<T> collection, List<T> values)
        {
            // Clear raises one Reset notification, then each Add raises its own notification.
            collection.Clear();
            foreach (var value in values)
            {
                collection.Add(value);
            }
        }
    }
}
