using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Marked hands kept in ConfigDirectory\MarkedHandsProvider.cg, each by its room and game
    /// number, saved on every change.
    /// </summary>
    [ProtoContract]
    public class MarkedHandsProvider : SingleFileObject<MarkedHandsProvider>, IMarkedHandsProvider
    {
        [ProtoMember(1)]
        public HashSet<string> MarkedHands = new HashSet<string>();

        public void Mark(Hand hand)
        {
            if (MarkedHands.Add(Key(hand)))
                Save();
        }

        public void Unmark(Hand hand)
        {
            if (MarkedHands.Remove(Key(hand)))
                Save();
        }

        public bool IsHandMarked(Hand hand) => MarkedHands.Contains(Key(hand));

        private static string Key(Hand hand) => (int)hand.Room + ":" + hand.GameNumber;
    }
}
