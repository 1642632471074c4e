namespace ZenreVex.Common
{
    /// <summary>
    /// Images shared by the badge views, resolved through the workflow.
    /// </summary>
    public class ImageCache
    {
    }
}
