/*
 * Builds the window by loading its content from the XAML markup.
 */
namespace ZenreVex.DataView
{
    public partial class HandsTabsWindow
    {
        public HandsTabsWindow()
        {
            InitializeComponent();
        }
    }
}
