using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// An element that draws several elements itself and tells which of them lies under a point
    /// of its own coordinates (null when none).
    /// </summary>
    public interface IDrawnElementsHitTester
    {
        object GetHitedDrawnElement(Point point);
    }
}
