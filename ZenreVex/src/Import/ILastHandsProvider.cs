using System.Collections.Generic;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// A player's last hands, for the notes icon.
    /// </summary>
    public interface ILastHandsProvider
    {
        IEnumerable<Hand> GetLastHandsKnownCards(NicknameRoom player, int count);
    }
}
