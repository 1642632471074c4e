/*
 * Edits a ReportHandDataFilter through bindable properties. SetModel copies the filter's values
 * into scalar properties and child view models, and GetModel writes them back into a filter
 * instance. Every property setter raises PropertyChanged, and the class listens to that event
 * itself. So once loading is done, any edit rebuilds a whole filter and pushes it to FilterChanged
 * subscribers and to the optional observer. The range child view models get this object as their
 * observer, and a _fillingFilter flag silences the whole path while SetModel runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Implements IRangeChangedObserver so it can be handed to each RangeViewModel it creates in
    /// SetModel.
    /// </summary>
    public class ReportHandDataFilterViewModel : ViewModelBase<ReportHandDataFilter>, IRangeChangedObserver
    {
        /// <summary>
        /// Optional second listener supplied at construction; it may be null, so it is only ever
        /// called through the null-conditional operator.
        /// </summary>
        private readonly IReportHandDataFilterChangedObserver _reportHandDataFilterChangedObserver;
        /// <summary>
        /// Backing delegate for FilterChanged; it is invoked only from OnRangeChanged, and the null
        /// check there skips it when nobody has subscribed.
        /// </summary>
        private event Action<ReportHandDataFilter> _filterChanged;

        public event Action<ReportHandDataFilter> FilterChanged
        {
            add => _filterChanged += value;
            remove => _filterChanged -= value;
        }

        /// <summary>
        /// True only while SetModel runs, so OnChildPropertyChanged does not rebuild the model
        /// mid-load. On a first load, BbAmount and the later ranges are still null when FishCount
        /// is set, so GetModel would throw at BbAmount.GetModel().
        /// </summary>
        private bool _fillingFilter;

        private Rooms? _room;
        private RangeViewModel _fishCount;
        private RangeViewModel _bbAmount;
        private bool _isZoom;
        private bool _isCap;
        private bool _isRegularTable;
        private bool _isLimit;
        private bool _isPotLimit;
        private bool _isNoLimit;
        private RangeViewModel _playersInHand;
        private RangeViewModel _tableSize;
        private RangeViewModel _initialStacksize;
        private bool? _wentToShowdown;
        private int? _distanceToFish;
        private RangeViewModel _fishVpip;
        private RangeViewModel _currentSessionLengthMinutes;
        private PreflopRangeDialogViewModel _preflopRange;
        private bool _wonHand;
        private bool _someonePostedBlindsOutOfQueue;
        private ReportHandDataActionFilterViewModel _actionFilter;
        private PositionsDialogViewModel _positions;
        private PositionsDialogViewModel _positionsOfFirstRaiser;
        private bool _isInPositionFlop;
        private bool _isOutOfPositionFlop;
        private int _datePlayedHourLeft;
        private int _datePlayedHourRight;

        /// <summary>
        /// Subscribes to its own PropertyChanged, so any property set after construction triggers a
        /// filter rebuild and notification unless a load is in progress.
        /// </summary>
        public ReportHandDataFilterViewModel(ReportHandDataFilter model, IReportHandDataFilterChangedObserver reportHandDataFilterChangedObserver = null) : base(model)
        {
            _reportHandDataFilterChangedObserver = reportHandDataFilterChangedObserver;
            PropertyChanged += OnChildPropertyChanged;
        }

        /// <summary>
        /// Replaces every child view model with a fresh one built from the model, so earlier child
        /// instances and their state are discarded rather than updated.
        /// </summary>
        public override void SetModel(ReportHandDataFilter model)
        {
            _fillingFilter = true;
            // FishCount, PlayersInHand, TableSize and FishVpip turn off IsRightInfinityPossible,
            // while BbAmount, InitialStacksize and CurrentSessionLengthMinutes keep the
            // RangeViewModel default.
            FishCount = new RangeViewModel(model.FishCount, this)
            {
                IsRightInfinityPossible = false
            };
            // Only BbAmount also receives the range from ReportHandDataFilter.Default, through a
            // separate constructor overload.
            BbAmount = new RangeViewModel(model.BbAmount, ReportHandDataFilter.Default.BbAmount, this);
            PlayersInHand = new RangeViewModel(model.PlayersInHand, this)
            {
                IsRightInfinityPossible = false
            };
            TableSize = new RangeViewModel(model.TableSize, this)
            {
                IsRightInfinityPossible = false
            };
            InitialStacksize = new RangeViewModel(model.InitialStacksize, this);
            DistanceToFish = model.DistanceToFish;
            // The model's MaxFishVpip range backs the FishVpip property, and GetModel writes it
            // back to the same field.
            FishVpip = new RangeViewModel(model.MaxFishVpip, this)
            {
                IsRightInfinityPossible = false
            };
            CurrentSessionLengthMinutes = new RangeViewModel(model.CurrentSessionLengthMinutes, this);
            Room = model.Room;
            IsZoom = model.IsZoom;
            IsCap = model.IsCap;
            IsRegularTable = model.IsRegularTable;
            IsLimit = model.IsLimit;
            IsPotLimit = model.IsPotLimit;
            IsNoLimit = model.IsNoLimit;
            WentToShowdown = model.WentToShowdown;
            WonHand = model.WonHand;
            // With no stored range, the dialog starts from 169 unchecked cells, the hold'em grid
            // of 13 pairs, 78 suited and 78 offsuit hands.
            PreflopRange = new PreflopRangeDialogViewModel(model.PreflopRange?.Range ?? new bool[169], null);
            SomeonePostedBlindsOutOfQueue = model.SomeonePostedBlindsOutOfQueue;
            ActionFilter = new ReportHandDataActionFilterViewModel(model.ActionFilter, true, null);
            Positions = new PositionsDialogViewModel(model.PlayerPositions);
            PositionsOfFirstRaiser = new PositionsDialogViewModel(model.PositionsOfFirstRaiser);
            IsInPositionFlop = model.IsInPositionFlop;
            IsOutOfPositionFlop = model.IsOutOfPositionFlop;
            DatePlayedHourLeft = model.DatePlayedHourLeft;
            DatePlayedHourRight = model.DatePlayedHourRight;
            // Cleared only at the end, so none of the assignments above produced a notification.
            _fillingFilter = false;
        }

        /// <summary>
        /// Mutates and returns the instance it is given rather than creating a new one. The
        /// parameterless GetModel used in OnRangeChanged comes from the base class.
        /// </summary>
        public override ReportHandDataFilter GetModel(ReportHandDataFilter model)
        {
            model.Room = Room;
            model.IsZoom = IsZoom;
            model.IsCap = IsCap;
            model.IsRegularTable = IsRegularTable;
            model.IsLimit = IsLimit;
            model.IsPotLimit = IsPotLimit;
            model.WentToShowdown = WentToShowdown;
            model.IsNoLimit = IsNoLimit;
            model.FishCount = FishCount.GetModel();
            model.BbAmount = BbAmount.GetModel();
            model.PlayersInHand = PlayersInHand.GetModel();
            model.TableSize = TableSize.GetModel();
            model.InitialStacksize = InitialStacksize.GetModel();
            model.DistanceToFish = DistanceToFish;
            model.MaxFishVpip = FishVpip.GetModel();
            model.CurrentSessionLengthMinutes = CurrentSessionLengthMinutes.GetModel();
            model.WonHand = WonHand;
            var preflopRange = PreflopRange.GetModel();
            // An all-false range is stored as null, so a filter with no PreflopRange round-trips.
            // SetModel turns the missing range into 169 false cells, and this line turns them back
            // into null instead of an empty PreflopRangeHoldem.
            model.PreflopRange = preflopRange.Any(x => x) ? new PreflopRangeHoldem(preflopRange) : null;
            model.SomeonePostedBlindsOutOfQueue = SomeonePostedBlindsOutOfQueue;
            model.ActionFilter = ActionFilter.GetModel();
            // Positions maps to PlayerPositions on the model, while PositionsOfFirstRaiser keeps
            // the same name on both sides.
            model.PlayerPositions = Positions.GetModel();
            model.PositionsOfFirstRaiser = PositionsOfFirstRaiser.GetModel();
            model.IsInPositionFlop = IsInPositionFlop;
            model.IsOutOfPositionFlop = IsOutOfPositionFlop;
            model.DatePlayedHourLeft = DatePlayedHourLeft;
            model.DatePlayedHourRight = DatePlayedHourRight;
            return model;
        }

        /// <summary>
        /// Choices offered for DistanceToFish are 0 to 1000 in steps of 100, eleven values. The
        /// property itself is nullable, and its setter accepts any value.
        /// </summary>
        public List<int> AvailableDistancesToFish { get; } = new List<int>
        {
            0, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000
        };


        /// <summary>
        /// Hours run from 1 to 24, not 0 to 23. DatePlayedHourLeft and DatePlayedHourRight are
        /// plain ints, and their setters do not check values against this list.
        /// </summary>
        public List<int> AvailableDaytimeHours { get; } = new List<int>
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24
        };

        /// <summary>
        /// Runs for every property of this object because the object listens to its own
        /// PropertyChanged. It forwards to OnRangeChanged with a null range.
        /// </summary>
        private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_fillingFilter)
            {
                OnRangeChanged(null);
            }
        }

        /// <summary>
        /// Every Rooms value as a nullable, followed by a trailing null entry so a room-less choice
        /// can be selected. The list holds one more item than the enum has values.
        /// </summary>
        public List<Rooms?> AvailableRooms { get; set; } = EnumHelper.GetValues<Rooms>().Cast<Rooms?>().Concat(new Rooms?[] { null }).ToList();

        /// <summary>
        /// Like every setter below, it stores the value and raises PropertyChanged without
        /// comparing it to the old value. Assigning the same value again still rebuilds and
        /// publishes the filter once loading is done.
        /// </summary>
        public Rooms? Room
        {
            get => _room;
            set
            {
                _room = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Assigning a new RangeViewModel here replaces the instance. The new one reports range
        /// edits to this class only if it was constructed with this object as its observer, as
        /// SetModel does.
        /// </summary>
        public RangeViewModel FishCount
        {
            get => _fishCount;
            set
            {
                _fishCount = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel BbAmount
        {
            get => _bbAmount;
            set
            {
                _bbAmount = value;
                RaisePropertyChanged();
            }
        }

        public bool IsZoom
        {
            get => _isZoom;
            set
            {
                _isZoom = value;
                RaisePropertyChanged();
            }
        }

        public bool IsCap
        {
            get => _isCap;
            set
            {
                _isCap = value;
                RaisePropertyChanged();
            }
        }

        public bool IsRegularTable
        {
            get => _isRegularTable;
            set
            {
                _isRegularTable = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLimit
        {
            get => _isLimit;
            set
            {
                _isLimit = value;
                RaisePropertyChanged();
            }
        }

        public bool IsPotLimit
        {
            get => _isPotLimit;
            set
            {
                _isPotLimit = value;
                RaisePropertyChanged();
            }
        }

        public bool IsNoLimit
        {
            get => _isNoLimit;
            set
            {
                _isNoLimit = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel PlayersInHand
        {
            get => _playersInHand;
            set
            {
                _playersInHand = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel TableSize
        {
            get => _tableSize;
            set
            {
                _tableSize = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel InitialStacksize
        {
            get => _initialStacksize;
            set
            {
                _initialStacksize = value;
                RaisePropertyChanged();
            }
        }

        public bool? WentToShowdown
        {
            get => _wentToShowdown;
            set
            {
                _wentToShowdown = value;
                RaisePropertyChanged();
            }
        }
        public int? DistanceToFish
        {
            get => _distanceToFish;
            set
            {
                _distanceToFish = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel FishVpip
        {
            get => _fishVpip;
            set
            {
                _fishVpip = value;
                RaisePropertyChanged();
            }
        }

        public RangeViewModel CurrentSessionLengthMinutes
        {
            get => _currentSessionLengthMinutes;
            set
            {
                _currentSessionLengthMinutes = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Its GetModel yields the bool array that this class's GetModel either wraps into
        /// PreflopRangeHoldem or drops to null.
        /// </summary>
        public PreflopRangeDialogViewModel PreflopRange
        {
            get => _preflopRange;
            set
            {
                _preflopRange = value;
                RaisePropertyChanged();
            }
        }

        public bool WonHand
        {
            get => _wonHand;
            set
            {
                _wonHand = value;
                RaisePropertyChanged();
            }
        }

        public bool SomeonePostedBlindsOutOfQueue
        {
            get => _someonePostedBlindsOutOfQueue;
            set
            {
                _someonePostedBlindsOutOfQueue = value;
                RaisePropertyChanged();
            }
        }

        public ReportHandDataActionFilterViewModel ActionFilter
        {
            get => _actionFilter;
            set
            {
                _actionFilter = value;
                RaisePropertyChanged();
            }
        }

        public PositionsDialogViewModel Positions
        {
            get => _positions;
            set
            {
                _positions = value;
                RaisePropertyChanged();
            }
        }

        public PositionsDialogViewModel PositionsOfFirstRaiser
        {
            get => _positionsOfFirstRaiser;
            set
            {
                _positionsOfFirstRaiser = value;
                RaisePropertyChanged();
            }
        }

        public bool IsInPositionFlop
        {
            get => _isInPositionFlop;
            set
            {
                _isInPositionFlop = value;
                RaisePropertyChanged();
            }
        }

        public bool IsOutOfPositionFlop
        {
            get => _isOutOfPositionFlop;
            set
            {
                _isOutOfPositionFlop = value;
                RaisePropertyChanged();
            }
        }

        public int DatePlayedHourLeft
        {
            get => _datePlayedHourLeft;
            set
            {
                _datePlayedHourLeft = value;
                RaisePropertyChanged();
            }
        }

        public int DatePlayedHourRight
        {
            get => _datePlayedHourRight;
            set
            {
                _datePlayedHourRight = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Ignores the range argument and builds a fresh filter through the base GetModel(). The
        /// same instance goes first to FilterChanged subscribers and then to the optional observer,
        /// so both see identical values.
        /// </summary>
        public void OnRangeChanged(Range range)
        {
            var filter = GetModel();
            _filterChanged?.Invoke(filter);
            _reportHandDataFilterChangedObserver?.OnReportHandDataFilterChanged(filter);
        }
    }
}
