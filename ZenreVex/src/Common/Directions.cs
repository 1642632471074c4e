namespace ZenreVex.Common
{
    /// <summary>
    /// A side of a rectangle, as the side being dragged when an element is resized.
    /// </summary>
    public enum Directions
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
