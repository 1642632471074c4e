using JalriVo.LiveActions;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Live
{
    /// <summary>
    /// Builds a processed hand from the recorded actions of a live hand.
    /// </summary>
    public interface ILiveHandActionsConverter
    {
        Hand Convert(LiveHandActions liveHandActions);
    }
}
