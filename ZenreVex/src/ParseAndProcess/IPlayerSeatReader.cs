using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Reads a player from a seat line of a hand history.
    /// </summary>
    public interface IPlayerSeatReader
    {
        PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize);
    }
}
