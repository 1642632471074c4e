using System.Windows.Controls;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramForegroundView : Grid
    {
    }
}
