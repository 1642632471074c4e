using System;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hands of each player that came in since the user last looked at them.
    /// </summary>
    public interface IUncheckedHandsService
    {
        event Action<UncheckedHandsCountChangedEventArgs> UncheckedHandsCountChanged;

        int GetUncheckedHandsCount(NicknameRoom player);

        IEnumerable<ParseAndProcess.Hand> GetUncheckedHands(NicknameRoom player);

        void SetAllHandsChecked(NicknameRoom player);

        void AddToUnchecked(ParseAndProcess.Hand hand, NicknameRoom player);
    }
}
