using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The filter files a report used last, the most recent first. Choosing one, or opening
    /// another file, raises ActiveFilterChanged; the report's filter state then applies it and
    /// tells this list through HandleActiveFilterSwitched.
    /// </summary>
    public class ReportLastFiltersDialogViewModel : ObservableObject
    {
        public const int MaxFiltersCount = 10;

        public const string FileFilter = "Report filters (*" + ReportFilterFileInfo.Extension + ")|*" + ReportFilterFileInfo.Extension;

        private bool isDialogOpened;

        public event Action<List<ReportFilterFileInfo>> LastFiltersLoaded;

        public event Action<ReportFilterFileInfo> ActiveFilterChanged;

        public ReportLastFiltersDialogViewModel()
        {
            SelectFilterCommand = new RelayCommand<ReportLastFilterViewModel>(SelectFilter);
        }

        public ObservableCollection<ReportLastFilterViewModel> LastFilters { get; } = new ObservableCollection<ReportLastFilterViewModel>();

        public bool IsDialogOpened
        {
            get => isDialogOpened;
            set
            {
                isDialogOpened = value;
                RaisePropertyChanged(nameof(IsDialogOpened));
            }
        }

        public RelayCommand<ReportLastFilterViewModel> SelectFilterCommand { get; }

        public ICommand OpenFileCommand => new RelayCommand(OpenFile);

        /// <summary>
        /// Reads the files off the calling thread and raises LastFiltersLoaded with those that
        /// could be read, in the given order; files no longer there are left out.
        /// </summary>
        public async Task LoadAsync(IEnumerable<string> fileNames)
        {
            var names = fileNames.ToList();
            var filters = await Task.Run(() => ReportFilterFileInfo.Load(names));
            LastFiltersLoaded?.Invoke(filters);
        }

        public void HandleFiltersLoaded(List<ReportFilterFileInfo> filters)
        {
            LastFilters.Clear();
            foreach (var filter in filters.Take(MaxFiltersCount))
            {
                LastFilters.Add(new ReportLastFilterViewModel(filter));
            }
        }

        /// <summary>
        /// The file the report applies now moves to the top, replacing an entry of the same file;
        /// null, a custom filter, leaves the list as it is with no entry active.
        /// </summary>
        public void HandleActiveFilterSwitched(ReportFilterFileInfo filter)
        {
            if (filter != null)
            {
                Remove(filter.FileName);
                LastFilters.Insert(0, new ReportLastFilterViewModel(filter));
                while (LastFilters.Count > MaxFiltersCount)
                {
                    LastFilters.RemoveAt(LastFilters.Count - 1);
                }
            }

            foreach (var item in LastFilters)
            {
                item.IsActive = filter != null && item.Model == filter;
            }
        }

        /// <summary>
        /// A file saved under a new path takes the place of its entry under the old one.
        /// </summary>
        public void HandleFilterFileNameChanged(ReportFilterFileInfo filter, string previousPath)
        {
            var item = LastFilters.FirstOrDefault(x => x.Model.FileName == previousPath);
            if (item == null)
            {
                return;
            }

            Remove(filter.FileName);
            LastFilters[LastFilters.IndexOf(item)] = new ReportLastFilterViewModel(filter) { IsActive = item.IsActive };
        }

        private void Remove(string fileName)
        {
            foreach (var item in LastFilters.Where(x => x.Model.FileName == fileName).ToList())
            {
                LastFilters.Remove(item);
            }
        }

        private void SelectFilter(ReportLastFilterViewModel item)
        {
            IsDialogOpened = false;
            ActiveFilterChanged?.Invoke(item.Model);
        }

        private void OpenFile()
        {
            var fileName = Workflow.Get<IFileDialogs>().ChooseFiles(false, FileFilter)?.FirstOrDefault();
            if (fileName == null)
            {
                return;
            }

            var filter = ReportFilterFileInfo.Load(fileName);
            if (filter != null)
            {
                IsDialogOpened = false;
                ActiveFilterChanged?.Invoke(filter);
            }
        }
    }
}
