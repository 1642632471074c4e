using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The description of a cell's display options, as the HUD describes them (see
    /// DisplayOptions.GetDescriptionView), taken when the view is made.
    /// </summary>
    public class DisplayOptionsDescriptionView : ContentControl
    {
        public DisplayOptionsDescriptionView(DisplayOptionsViewModel displayOptions)
        {
            Content = displayOptions.GetModel().GetDescriptionView();
        }
    }
}
