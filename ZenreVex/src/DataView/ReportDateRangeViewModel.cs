/*
 * Holds the state of a report period picker: fixed-range flags, last-hours and last-days counts,
 * and typed start and end text. It turns that state into the computed SelectedDateStart and
 * SelectedDateEnd through ReportDateRange.GetDateRange. Every property setter raises
 * PropertyChanged, and the class's own AfterPropertyChanged handler marks the matching choice as
 * selected and recomputes the dates through GetModel and SetSelectedDates. SetModel loads a stored
 * range with that handler muted. Closing the dialog, through ApplyRangeCommand or by setting
 * IsDialogOpened to false, builds a model; if it differs from LastAppliedDateRange, the model is
 * stored and DateRangeChanged is raised. CancelCommand reloads LastAppliedDateRange instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Input;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// View model for the report period picker. Fixed-range flags, last-hours, last-days and typed
    /// dates are mirrored into a ReportDateRange; typed dates use DateFormat and are checked before
    /// any range is recomputed or applied.
    /// </summary>
    public class ReportDateRangeViewModel : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// Range most recently handed to DateRangeChanged, and the one CancelChanges restores.
        /// ApplyRange calls Equals on it and SetModel reads its fields, so it must be assigned
        /// before the dialog is applied or cancelled.
        /// </summary>
        public ReportDateRange LastAppliedDateRange;
        /// <summary>
        /// Set only while SetModel copies a stored range in, so AfterPropertyChanged ignores the
        /// burst of property changes and does not flip selections or recompute dates midway.
        /// </summary>
        private bool isDateRangesciprocating;
        /// <summary>
        /// Backing delegate for DateRangeChanged. It is null while nobody is subscribed, hence the
        /// null-conditional invoke in ApplyRange.
        /// </summary>
        private Action<ReportDateRange> dateRangeChanged;
        /// <summary>
        /// Static and writable, so one value is shared by every instance. It is used both to format
        /// stored dates into the text boxes and to parse typed text back, so the format is
        /// two-digit day, two-digit month and four-digit year, separated by dots.
        /// </summary>
        public static string DateFormat = "dd.MM.yyyy";
        /// <summary>
        /// Set during ApplyRange and CancelChanges so that closing the dialog from those paths does
        /// not run ApplyRangeCommand a second time through IsDialogOpened.
        /// </summary>
        private bool justCanceled;

        /// <summary>
        /// Choices offered for the last-hours and last-days counts, filled by the constructor;
        /// their setters raise no change notice.
        /// </summary>
        private List<int> availableHours;
        private List<int> availableDays;

        /// <summary>
        /// Computed period boundaries, written only by SetSelectedDates and read by ToString.
        /// </summary>
        private DateTime selectedDateStart;
        private DateTime selectedDateEnd;

        /// <summary>
        /// Setting one of these flags does not clear the others; AfterPropertyChanged only ever
        /// sets a flag to true.
        /// </summary>
        private bool allTime, today, yesterday, thisWeek, lastWeek, thisMonth, lastMonth, thisYear, lastYear, isLastHoursSelected,
            isLastDaysSelected, isSpecificDatesSelected;
        private int lastHoursCount, lastDaysCount;
        /// <summary>
        /// Raw typed text, which may not parse while the user is still editing. GetModel parses it
        /// only when IsSpecificDatesSelected is true.
        /// </summary>
        private string dateStarts;
        private string dateEnds;
        private bool isDialogOpened;
        private string _error;

        /// <summary>
        /// Lock-free subscribe and unsubscribe: the combined delegate is swapped in only if the
        /// field still holds the value it was built from, otherwise the loop retries with the newer
        /// value.
        /// </summary>
        public event Action<ReportDateRange> DateRangeChanged
        {
            add
            {
                var original = dateRangeChanged;
                Action<ReportDateRange> assumed;

                do
                {
                    assumed = original;
                    var value2 = (Action<ReportDateRange>)Delegate.Combine(assumed, value);
                    // CompareExchange returns what the field held before the call; equality with
                    // assumed means the swap took effect, otherwise another thread changed the
                    // field and the loop rebuilds from that value.
                    original = Interlocked.CompareExchange(ref dateRangeChanged, value2, assumed);
                }
                while (original != assumed);
            }

            remove
            {
                var original = dateRangeChanged;
                Action<ReportDateRange> assumed;

                do
                {
                    assumed = original;
                    // Removing a handler that is not subscribed returns assumed unchanged, so the
                    // loop ends after writing back the same delegate.
                    var value2 = (Action<ReportDateRange>)Delegate.Remove(assumed, value);
                    original = Interlocked.CompareExchange(ref dateRangeChanged, value2, assumed);
                }
                while (original != assumed);
            }
        }

        public ReportDateRangeViewModel()
        {
            // Enumerable.Range takes a start and a count, giving 1 to 24 hours and 1 to 31 days.
            AvailableHours = Enumerable.Range(1, 24).ToList();
            AvailableDays = Enumerable.Range(1, 31).ToList();
            // Routes every setter in this class through AfterPropertyChanged, which is how edits
            // become recomputed dates.
            PropertyChanged += AfterPropertyChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AfterPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (isDateRangesciprocating)
            {
                return;
            }

            // Setting a flag here raises its own change notice and re-enters this handler, which
            // recomputes once. The outer call then recomputes again, so a count change produces
            // two recomputations.
            if (eventArgs.PropertyName == "LastDaysCount")
            {
                IsLastDaysSelected = true;
            }
            if (eventArgs.PropertyName == "LastHoursCount")
            {
                IsLastHoursSelected = true;
            }
            if (eventArgs.PropertyName == "DateStarts")
            {
                IsSpecificDatesSelected = true;
            }
            if (eventArgs.PropertyName == "DateEnds")
            {
                IsSpecificDatesSelected = true;
            }

            // SetSelectedDates writes SelectedDateStart and SelectedDateEnd, so reacting to those
            // names would recurse without end. IsDialogOpened is handled inside its own setter.
            if ((eventArgs.PropertyName != "SelectedDateStart" && eventArgs.PropertyName != "SelectedDateEnd") &&
                eventArgs.PropertyName != "IsDialogOpened")
            {
                // With typed dates selected, GetModel would throw on text that does not parse, so
                // recomputation waits until both dates parse and start is not after end.
                if (IsSpecificDatesSelected)
                {
                    if (!IsDateCorrect())
                    {
                        return;
                    }
                }

                OnSelectedDateChanged();
            }
        }

        /// <summary>
        /// Copies a stored range into the editable properties. A count of zero or less becomes 12
        /// hours or 3 days, both within the offered lists. A default start becomes one month before
        /// the end; AddMonths clamps the day, so an end on the 31st gives a start on the last day
        /// of a shorter previous month.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetModel(ReportDateRange model)
        {
            // Without the guard, assigning DateEnds and DateStarts below would set
            // IsSpecificDatesSelected to true and override the stored flag, and the count
            // assignments would do the same for the last-hours and last-days flags.
            isDateRangesciprocating = true;
            AllTime = model.AllTime;
            Today = model.Today;
            Yesterday = model.Yesterday;
            ThisWeek = model.ThisWeek;
            LastWeek = model.LastWeek;
            ThisMonth = model.ThisMonth;
            LastMonth = model.LastMonth;
            ThisYear = model.ThisYear;
            LastYear = model.LastYear;
            IsLastHoursSelected = model.IsLastHoursSelected;
            IsLastDaysSelected = model.IsLastDaysSelected;
            IsSpecificDatesSelected = model.IsSpecificDatesSelected;
            LastHoursCount = model.LastHoursCount > 0 ? model.LastHoursCount : 12;
            LastDaysCount = model.LastDaysCount > 0 ? model.LastDaysCount : 3;
            DateEnds = model.DateEnds.ToString(DateFormat);
            if (!model.DateStarts.Equals(default(DateTime)))
                DateStarts = model.DateStarts.ToString(DateFormat);
            else
                DateStarts = model.DateEnds.AddMonths(-1).ToString(DateFormat);

            // Runs while the guard is still set, so the computed dates come from the stored model,
            // not from a half-copied state.
            SetSelectedDates(model);
            isDateRangesciprocating = false;
        }

        /// <summary>
        /// Builds a new ReportDateRange from the current values. With typed dates selected,
        /// ParseExact throws on text not in DateFormat, so callers check IsDateCorrect first.
        /// Otherwise the start is default and the end is the current clock time, so models built at
        /// different moments differ in DateEnds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReportDateRange GetModel()
        {
            return new ReportDateRange
                {
                    AllTime = AllTime,
                    Today = Today,
                    Yesterday = Yesterday,
                    ThisWeek = ThisWeek,
                    LastWeek = LastWeek,
                    ThisMonth = ThisMonth,
                    LastMonth = LastMonth,
                    ThisYear = ThisYear,
                    LastYear = LastYear,
                    IsLastHoursSelected = IsLastHoursSelected,
                    IsLastDaysSelected = IsLastDaysSelected,
                    IsSpecificDatesSelected = IsSpecificDatesSelected,
                    LastHoursCount = LastHoursCount,
                    LastDaysCount = LastDaysCount,
                    DateStarts = IsSpecificDatesSelected ? DateTime.ParseExact(DateStarts.Trim(), DateFormat, null) : default(DateTime),
                    DateEnds = IsSpecificDatesSelected ? DateTime.ParseExact(DateEnds.Trim(), DateFormat, null) : DateTime.Now
                };
        }

        public List<int> AvailableHours
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => availableHours;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => availableHours = value;
        }

        public List<int> AvailableDays
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => availableDays;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => availableDays = value;
        }

        /// <summary>
        /// Computed start of the period; AfterPropertyChanged ignores its change notice.
        /// </summary>
        public DateTime SelectedDateStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => selectedDateStart;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                selectedDateStart = value;
                RaisePropertyChanged("SelectedDateStart");
            }
        }

        public DateTime SelectedDateEnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => selectedDateEnd;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                selectedDateEnd = value;
                RaisePropertyChanged("SelectedDateEnd");
            }
        }

        /// <summary>
        /// Like every setter below, this raises PropertyChanged even when the value is unchanged,
        /// so assigning the same value still triggers a recomputation.
        /// </summary>
        public bool AllTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => allTime;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                allTime = value;
                RaisePropertyChanged("AllTime");
            }
        }

        public bool Today
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => today;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                today = value;
                RaisePropertyChanged("Today");
            }
        }

        public bool Yesterday
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => yesterday;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                yesterday = value;
                RaisePropertyChanged("Yesterday");
            }
        }

        public bool ThisWeek
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => thisWeek;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                thisWeek = value;
                RaisePropertyChanged("ThisWeek");
            }
        }

        public bool LastWeek
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastWeek;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lastWeek = value;
                RaisePropertyChanged("LastWeek");
            }
        }

        public bool ThisMonth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => thisMonth;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                thisMonth = value;
                RaisePropertyChanged("ThisMonth");
            }
        }

        public bool LastMonth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastMonth;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lastMonth = value;
                RaisePropertyChanged("LastMonth");
            }
        }

        public bool ThisYear
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => thisYear;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                thisYear = value;
                RaisePropertyChanged("ThisYear");
            }
        }

        public bool LastYear
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastYear;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lastYear = value;
                RaisePropertyChanged("LastYear");
            }
        }

        public bool IsLastHoursSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isLastHoursSelected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isLastHoursSelected = value;
                RaisePropertyChanged("IsLastHoursSelected");
            }
        }

        public bool IsLastDaysSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isLastDaysSelected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isLastDaysSelected = value;
                RaisePropertyChanged("IsLastDaysSelected");
            }
        }

        public bool IsSpecificDatesSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isSpecificDatesSelected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSpecificDatesSelected = value;
                RaisePropertyChanged("IsSpecificDatesSelected");
            }
        }

        /// <summary>
        /// Outside SetModel, assigning a count also selects the last-hours choice through
        /// AfterPropertyChanged; the same holds for LastDaysCount.
        /// </summary>
        public int LastHoursCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastHoursCount;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lastHoursCount = value;
                RaisePropertyChanged("LastHoursCount");
            }
        }

        public int LastDaysCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastDaysCount;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lastDaysCount = value;
                RaisePropertyChanged("LastDaysCount");
            }
        }

        /// <summary>
        /// Bound to the start text box. Its format is reported through the indexer, and outside
        /// SetModel an assignment selects typed dates.
        /// </summary>
        public string DateStarts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => dateStarts;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dateStarts = value;
                RaisePropertyChanged("DateStarts");
            }
        }

        public string DateEnds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => dateEnds;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dateEnds = value;
                RaisePropertyChanged("DateEnds");
            }
        }

        public bool IsDialogOpened
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isDialogOpened;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Computed before the assignment, so only a real transition continues past the
                // early return; the change notice itself is raised either way.
                bool changed = isDialogOpened != value;
                isDialogOpened = value;

                RaisePropertyChanged("IsDialogOpened");

                if (!changed)
                {
                    return;
                }

                // Only a true-to-false transition that does not come from ApplyRange or
                // CancelChanges applies the range. If the typed dates are invalid, the dialog
                // closes with the edits kept and nothing applied.
                if (value==false && !justCanceled && ApplyRangeCommand.CanExecute(null))
                {
                    ApplyRangeCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// A new RelayCommand is built on every read; IsDateCorrect serves as its CanExecute.
        /// </summary>
        public ICommand ApplyRangeCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(ApplyRange, IsDateCorrect); }
        }

        public ICommand CancelCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(CancelChanges); }
        }

        /// <summary>
        /// Public entry to recompute the dates. When typed dates are selected and the text does not
        /// parse, GetModel throws, so a caller must check the text first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSelectedDateChanged()
        {
            SetSelectedDates(GetModel());
        }

        /// <summary>
        /// Returns true whenever typed dates are not in use, whatever their text holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDateCorrect()
        {
            if (!IsSpecificDatesSelected)
            {
                return true;
            }

            return IsDateRangeValid();
        }

        /// <summary>
        /// Both texts must parse exactly and the start must not be after the end. Text is parsed to
        /// midnight, so equal dates pass, while a start on the 5th and an end on the 1st of one
        /// month fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDateRangeValid()
        {
            DateTime dateStarts;
            if (!DateTime.TryParseExact(DateStarts, DateFormat, null, DateTimeStyles.None, out dateStarts))
            {
                return false;
            }

            DateTime dateEnds;
            if (!DateTime.TryParseExact(DateEnds, DateFormat, null, DateTimeStyles.None, out dateEnds))
            {
                return false;
            }

            return dateStarts <= dateEnds;
        }

        /// <summary>
        /// Takes the concrete start and end from the model's GetDateRange.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSelectedDates(ReportDateRange model)
        {
            // A null range from the model leaves the previous computed dates in place.
            DateRange dateRange;
            if ((dateRange = model.GetDateRange()) != null)
            {
                SelectedDateStart = dateRange.StartDate;
                SelectedDateEnd = dateRange.EndDate;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelChanges()
        {
            // Set first so that the closing below does not apply the edits through IsDialogOpened.
            justCanceled = true;

            IsDialogOpened = false;
            // Runs after closing, so the restored flags and text recompute the dates to the last
            // applied range.
            SetModel(LastAppliedDateRange);

            justCanceled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyRange()
        {
            // Blocks the IsDialogOpened setter below from running this method again through
            // ApplyRangeCommand.
            justCanceled = true;

            ReportDateRange model = GetModel();
            // Listeners are notified only when the new model differs by Equals, and they run
            // synchronously before the dialog closes.
            if (!LastAppliedDateRange.Equals(model))
            {
                LastAppliedDateRange = model;
                dateRangeChanged?.Invoke(model);
            }

            IsDialogOpened = false;
            justCanceled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // A span under 24 hours adds the time in 24-hour H:mm. For example, 08:00 to 17:30 is
            // 9.5 hours and shows times; a negative span, with the end before the start, also
            // takes this branch.
            if ((SelectedDateEnd - SelectedDateStart).TotalHours < 24)
            {
                return $"{SelectedDateStart.ToString("dd.MM.yyyy H:mm")} - {SelectedDateEnd.ToString("dd.MM.yyyy H:mm")}";
            }
            return $"{SelectedDateStart.ToString("dd.MM.yyyy")} - {SelectedDateEnd.ToString("dd.MM.yyyy")}";
        }

        /// <summary>
        /// IDataErrorInfo check for each property. It only tests that the trimmed text parses in
        /// DateFormat, not the order of the dates; null means no error.
        /// </summary>
        public string this[string columnName]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (columnName == "DateStarts")
                {
                    DateTime dateTime;
                    if (!DateTime.TryParseExact(DateStarts.Trim(), DateFormat, null, DateTimeStyles.None, out dateTime))
                    {
                        return "Incorrect format";
                    }
                }

                if (columnName == "DateEnds")
                {
                    DateTime dateTime;
                    if (!DateTime.TryParseExact(DateEnds.Trim(), DateFormat, null, DateTimeStyles.None, out dateTime))
                    {
                        return "Incorrect format";
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Object-level IDataErrorInfo message, returned as stored.
        /// </summary>
        public string Error
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _error; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _error = value; }
        }
    }
}
