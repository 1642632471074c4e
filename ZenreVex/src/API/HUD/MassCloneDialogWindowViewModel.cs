using System;
using System.Collections.Generic;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.API.HUD
{
    /// <summary>
    /// The mass clone dialog's window: OK gives the options edited in Content, written into the
    /// result the dialog was opened with, and is allowed only while they hold no error.
    /// </summary>
    public class MassCloneDialogWindowViewModel : IDialogViewModel<MassCloneDialogResult>
    {
        public MassCloneDialogWindowViewModel(List<int> filtersToClone, MassCloneDialogResult initialDialogResult)
        {
            Content = new MassCloneDialogViewModel(filtersToClone, initialDialogResult);
        }

        public MassCloneDialogViewModel Content { get; }

        public event Action DialogSuccess;

        public event Action DialogCanceled;

        public MassCloneDialogResult DialogResult => Content.GetModel(Content.Model);

        public ICommand OkCommand => new RelayCommand(() => DialogSuccess?.Invoke(), () => Content.Error == null);

        public ICommand CancelCommand => new RelayCommand(() => DialogCanceled?.Invoke());
    }
}
