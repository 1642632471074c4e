/*
 * Holds the filters-maintenance child view model for the maintenance tab, and raises a change
 * notification when it is replaced so that bound views pick up the new instance.
 */
using Common;

using ZenreVex.Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// View model for maintainance tab of config
    /// </summary>
    public class ConfigMaintainanceViewModel : ObservableObject
    {
        FiltersMaintainaceViewModel filtersMaintainance;
        public FiltersMaintainaceViewModel FiltersMaintainance
        {
            get { return filtersMaintainance; }
            set
            {
                filtersMaintainance = value;
                RaisePropertyChanged("FiltersMaintainance");
            }
        }
    }
}
