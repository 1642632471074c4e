/*
 * Read-only flags telling whether a next or previous hand can be reached.
 */
namespace ZenreVex.Replayer
{
    public interface IReplayerHandListNavigationStateProvider
    {
        bool IsNextHandAvailable { get; }

        bool IsPreviousHandAvailable { get; }
    }
}
