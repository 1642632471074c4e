using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The filters part of the maintainance tab of config.
    /// </summary>
    public class FiltersMaintainaceViewModel : ObservableObject
    {
    }
}
