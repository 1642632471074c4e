/*
 * Callbacks for stepping one action back or forward, jumping to a Streets value, resetting, or
 * skipping to the end.
 */
namespace ZenreVex.Replayer
{
    using ZenreVex.Poker;

    public interface IReplayerHandNavigationObserver
    {
        void OnNextAction();

        void OnPreviousAction();

        void OnSwitchStreet(Streets street);

        void OnReset();
        void OnSkipToEnd();
    }
}
