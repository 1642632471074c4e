using System;
using System.IO;
using System.Windows.Input;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Saves the filter a report applies to a file. Save writes over the active file (raising
    /// FilterFileChanged) or, for a custom filter, opens the dialog; in the dialog the user names
    /// the file, saved in ReportFilterFileInfo.Directory (raising FilterSavedAs).
    /// </summary>
    public class ReportFilterFileDialogViewModel : ObservableObject
    {
        private readonly IActiveReportFilterProvider activeFilterProvider;

        private bool isDialogOpened;

        private string fileName;

        public event Action<ReportFilterSavedAsEventArgs> FilterSavedAs;

        public event Action<ReportFilterFileInfo> FilterFileChanged;

        public ReportFilterFileDialogViewModel(IActiveReportFilterProvider activeFilterProvider)
        {
            this.activeFilterProvider = activeFilterProvider;
        }

        /// <summary>
        /// Opening the dialog offers the active file's name.
        /// </summary>
        public bool IsDialogOpened
        {
            get => isDialogOpened;
            set
            {
                isDialogOpened = value;
                RaisePropertyChanged(nameof(IsDialogOpened));

                if (value)
                {
                    FileName = activeFilterProvider.ActiveFileFilter?.Name;
                }
            }
        }

        /// <summary>
        /// The name to save under, without folder or extension.
        /// </summary>
        public string FileName
        {
            get => fileName;
            set
            {
                fileName = value;
                RaisePropertyChanged(nameof(FileName));
            }
        }

        public ICommand SaveCommand => new RelayCommand(Save);

        public ICommand SaveAsCommand => new RelayCommand(() => IsDialogOpened = true);

        public ICommand ApplyCommand => new RelayCommand(Apply, CanApply);

        public ICommand CancelCommand => new RelayCommand(() => IsDialogOpened = false);

        public void Save()
        {
            var activeFile = activeFilterProvider.ActiveFileFilter;
            if (activeFile == null)
            {
                IsDialogOpened = true;
                return;
            }

            activeFile.Filter = GetFilterToSave();
            activeFile.Save();
            FilterFileChanged?.Invoke(activeFile);
        }

        /// <summary>
        /// Saves the applied filter to the file; the file that was active, if any, is the one it
        /// was saved from.
        /// </summary>
        public void SaveAs(string path)
        {
            var filterFile = new ReportFilterFileInfo(path, GetFilterToSave());
            filterFile.Save();
            FilterSavedAs?.Invoke(new ReportFilterSavedAsEventArgs(filterFile, activeFilterProvider.ActiveFileFilter?.FileName));
        }

        private void Apply()
        {
            IsDialogOpened = false;
            SaveAs(Path.Combine(ReportFilterFileInfo.Directory, FileName.Trim() + ReportFilterFileInfo.Extension));
        }

        private bool CanApply()
        {
            return !string.IsNullOrWhiteSpace(FileName) && FileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        private ReportFilter GetFilterToSave()
        {
            return (activeFilterProvider.ActiveFilter ?? new ReportFilter()).CloneByProto();
        }
    }
}
