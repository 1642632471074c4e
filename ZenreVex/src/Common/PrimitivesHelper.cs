/*
 * Builds filled right-angled triangle Polygons that fit inside an edge-by-edge square whose
 * top-left corner is at the origin.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZenreVex.Common
{
    public class PrimitivesHelper
    {
        #region Static

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Polygon CreateTriangleDown(double edge, Brush fill)
        {
            // Because WPF's y axis points down, the right angle sits at the bottom-left; edge 10
            // gives the points (0,0), (10,10) and (0,10).
            return new Polygon
            {
                Points = new PointCollection
                {
                    new Point(0, 0),
                    new Point(edge, edge),
                    new Point(0, edge)
                },
                Fill = fill
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Polygon CreateTriangleUp(double edge, Brush fill)
        {
            // Here the right angle is at the top-right, so this triangle mirrors the other across
            // the square's diagonal and together they fill the square.
            return new Polygon
            {
                Points = new PointCollection
                {
                    new Point(0, 0),
                    new Point(edge, 0),
                    new Point(edge, edge)
                },
                Fill = fill
            };
        }

        #endregion
    }
}
