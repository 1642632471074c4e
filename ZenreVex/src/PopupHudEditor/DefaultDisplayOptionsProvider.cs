/*
 * Holds a display options view model for binding: replacing DisplayOptions raises a change
 * notification, while IsDisplayOptionsHidden is a plain stored flag that is set and read directly.
 */
using System.Windows;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public class DefaultDisplayOptionsProvider : ObservableObject
    {
        private DisplayOptionsViewModel displayOptions;
        public DisplayOptionsViewModel DisplayOptions
        {
            get { return displayOptions; }
            set
            {
                displayOptions = value;
                RaisePropertyChanged("DisplayOptions");
            }
        }

        private bool isDisplayOptionsHidden;
        public bool IsDisplayOptionsHidden
        {
            get { return isDisplayOptionsHidden; }
            set { isDisplayOptionsHidden = value; }
        }

    }
}
