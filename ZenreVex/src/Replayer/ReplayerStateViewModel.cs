/*
 * Holds a list of seat entries of its own type and a private board card list, with no behaviour.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public class ReplayerStateViewModel : ObservableObject
    {
        public List<ReplayerStateViewModel> Seats { get; set; }
        private List<Card> Board { get; set; }
    }
}
