namespace ZenreVex.DataView
{
    public partial class HandsTabsWindow
    {
    }
}
