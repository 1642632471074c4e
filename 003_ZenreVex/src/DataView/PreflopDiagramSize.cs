namespace ZenreVex.DataView
{
    /// <summary>
    /// One size of the 13x13 preflop diagram: Edge is the side of the square, 13 cells long.
    /// </summary>
    public class PreflopDiagramSize
    {
        /// <summary>
        /// The size of about 200 pixels a side: Id 5, edge 208 (13 cells of 16).
        /// </summary>
        public static readonly PreflopDiagramSize Size200x200 = new PreflopDiagramSize { Id = 5, Edge = 208 };

        public int Id;

        public double Edge;
    }
}
