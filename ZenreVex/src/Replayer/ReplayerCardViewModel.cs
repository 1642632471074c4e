/*
 * Holds one card's value, bounding rectangle and hidden flag for the replayer.
 */
using Common;
using System.Windows;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public class ReplayerCardViewModel : ObservableObject
    {
        public Rect Bounds { get; set; }
        public bool IsHidden { get; set; }

        public Card Card { get; set; }
    }
}
