using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// The menu at the top of a tool window, showing the title of the window it is in.
    /// </summary>
    public class NavigationMenuViewModel : ObservableObject
    {
        public NavigationMenuViewModel(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }
}
