using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One recently used filter file in a report's list; IsActive marks the file the report
    /// applies.
    /// </summary>
    public class ReportLastFilterViewModel : ObservableObject
    {
        private bool isActive;

        public ReportLastFilterViewModel(ReportFilterFileInfo model)
        {
            Model = model;
        }

        public ReportFilterFileInfo Model { get; }

        public string Name => Model.Name;

        public bool IsActive
        {
            get => isActive;
            set
            {
                isActive = value;
                RaisePropertyChanged(nameof(IsActive));
            }
        }
    }
}
