/*
 * A user control with no logic beyond InitializeComponent, plus a view model that mirrors an
 * IProgressProvider's state into bindable properties. The provider's Started event starts a
 * DispatcherTimer that copies the details, description, percent, progressless flag and elapsed
 * time every 500 ms. Stopped makes one last copy and stops the timer. IsWorking is true between
 * the two events. Each setter raises PropertyChanged even when the value has not changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Common.Annotations;

namespace ZenreVex.Common
{
    public partial class ProgressView : UserControl
    {
        public ProgressView()
        {
            InitializeComponent();
        }
    }

    public class ProgressViewModel : ObservableObject
    {
         IProgressProvider progressProvider;
         DispatcherTimer timer;
         string progressDetails;
         string currentOperationDescription;
         string elapsedTimeString;
         double progressPercents;
         bool performingProgresslessOperation;
         bool isWorking;

        /// <summary>
        /// The setter only swaps the field. The Started and Stopped handlers stay attached to the
        /// provider given to the constructor, while UpdateProgress reads from whichever provider is
        /// set here.
        /// </summary>
        public IProgressProvider IProgressProvider
        {
            get { return this.progressProvider; }
            set
            {
                this.progressProvider = value;
            }
        }

        public string ProgressDetails
        {
            get { return this.progressDetails; }
            set
            {
                this.progressDetails = value;
                RaisePropertyChanged("ProgressDetails");
            }
        }

        public string CurrentOperationDesctription
        {
            get { return this.currentOperationDescription; }
            set
            {
                this.currentOperationDescription = value;
                RaisePropertyChanged("CurrentOperationDesctription");
            }
        }

        public string ElapsedTimeString
        {
            get { return this.elapsedTimeString; }
            set
            {
                this.elapsedTimeString = value;
                RaisePropertyChanged("ElapsedTimeString");
            }
        }

        public double ProgressPercents
        {
            get { return this.progressPercents; }
            set
            {
                this.progressPercents = value;
                RaisePropertyChanged("ProgressPercents");
            }
        }

        public bool PerformingProgresslessOperation
        {
            get { return this.performingProgresslessOperation; }
            set
            {
                this.performingProgresslessOperation = value;
                RaisePropertyChanged("PerformingProgresslessOperation");
            }
        }

        public bool IsWorking
        {
            get { return this.isWorking; }
            set
            {
                this.isWorking = value;
                RaisePropertyChanged("IsWorking");
            }
        }

        /// <summary>
        /// Shared by every instance and read only in the constructor, so a change affects only view
        /// models created after it.
        /// </summary>
        static int updateInterval = 500;

        /// <summary>
        /// The values are copied every updateInterval ms from the provider's Started to its
        /// Stopped; the last copy is made when it stops.
        /// </summary>
        public ProgressViewModel(IProgressProvider progressProvider)
        {
            this.progressProvider = progressProvider;
            // The timer is created on the constructing thread, so it belongs to that thread's
            // dispatcher, and both Tick and the queued start and stop run there.
            this.timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(updateInterval) };
            this.timer.Tick += (s, e) => UpdateProgress();

            // The provider may report from a worker thread, so both switches are queued on the
            // timer's dispatcher; the worker never waits for the UI thread.
            progressProvider.Started += () => this.timer.Dispatcher.BeginInvoke(new Action(StartUpdating));
            progressProvider.Stopped += () => this.timer.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The last copy comes before stopping, so the view shows the provider's final
                // values rather than those from a tick up to 500 ms earlier.
                UpdateProgress();
                StopUpdating();
            }));
        }

        void UpdateProgress()
        {
            ProgressDetails = this.IProgressProvider.ProgressDetails;
            CurrentOperationDesctription = this.IProgressProvider.CurrentOperationDescription;
            ProgressPercents = this.IProgressProvider.ProgressPercents;
            PerformingProgresslessOperation = this.IProgressProvider.PerformingProgresslessOperation;
            TimeSpan elapsed = this.IProgressProvider.ElapsedTime;
            // Shows hours, minutes and seconds with two digits each and drops whole days, so 1 day
            // 2 h 3 min 4 s appears as 02:03:04.
            ElapsedTimeString = elapsed.ToString(@"hh\:mm\:ss");
        }

        void StartUpdating()
        {
            IsWorking = true;
            // The first copy comes on the first tick, about 500 ms after starting, so until then
            // the previous run's values stay visible.
            timer.Start();
        }

        void StopUpdating()
        {
            IsWorking = false;
            timer.Stop();
        }
    }
}
