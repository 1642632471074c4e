namespace ZenreVex.Common
{
    /// <summary>
    /// The side a collapsing panel shrinks towards.
    /// </summary>
    public enum CollapsingDirections
    {
        LeftToRight,
        RightToLeft
    }
}
