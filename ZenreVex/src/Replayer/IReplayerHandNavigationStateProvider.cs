/*
 * Read-only replay position: the current and last Streets and whether the next or previous action
 * is available, plus a parameterless StateUpdated event.
 */
namespace ZenreVex.Replayer
{
    using System;
    using ZenreVex.Poker;

    public interface IReplayerHandNavigationStateProvider
    {
        event Action StateUpdated;

        Streets CurrentStreet { get; }

        bool IsNextActionAvailable { get; }

        bool IsPreviousActionAvailable { get; }

        Streets LastStreet { get; }
    }
}
