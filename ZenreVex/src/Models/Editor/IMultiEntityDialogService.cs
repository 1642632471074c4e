namespace ZenreVex.Models.Editor
{
    /// <summary>
    /// Service the common module registers for dialogs over multi-entities.
    /// </summary>
    public interface IMultiEntityDialogService
    {
    }
}
