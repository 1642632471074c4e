using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// What the readers of one hand history's lines (strokes) share: the seated players.
    /// </summary>
    public class StrokesReader
    {
        /// <summary>
        /// The players with the longest nicknames first, so that when one nickname starts with
        /// another the longer one is matched first.
        /// </summary>
        public readonly List<PlayerParsedData> PlayersSorted;

        public StrokesReader(IEnumerable<PlayerParsedData> players)
        {
            PlayersSorted = players.OrderByDescending(x => x.Nickname.Length).ToList();
        }
    }
}
