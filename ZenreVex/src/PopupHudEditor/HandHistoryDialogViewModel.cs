/*
 * Holds the hand history text bound in the dialog: OK raises DialogSuccess and the caller reads
 * DialogResult, the text as typed, which may be null or empty; Cancel raises DialogCanceled.
 */
using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Asks for a hand history text; OK gives the text as typed.
    /// </summary>
    public class HandHistoryDialogViewModel : ObservableObject, IDialogViewModel<string>
    {
        private string handHistory;

        public string HandHistory
        {
            get { return handHistory; }
            set
            {
                handHistory = value;
                RaisePropertyChanged(nameof(HandHistory));
            }
        }

        public event Action DialogSuccess;

        public event Action DialogCanceled;

        public string DialogResult => HandHistory;

        /// <summary>
        /// A new command is made on each read; with no subscriber to the event, OK does nothing.
        /// </summary>
        public ICommand OkCommand => new RelayCommand(() => DialogSuccess?.Invoke());

        public ICommand CancelCommand => new RelayCommand(() => DialogCanceled?.Invoke());
    }
}
