using ZenreVex.Live.Entities;

namespace ZenreVex.Live
{
    /// <summary>
    /// Writes the state of a live hand as hand history text.
    /// </summary>
    public interface ILiveHhConverter
    {
        string Convert(HandStateLive state);
    }
}
