using System.Collections.Generic;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// What a replayer opens with: the hand, the player put on the preferred seat (the hero when
    /// null), the hands of the list it was opened from (null for a hand alone) and its options.
    /// </summary>
    public class ReplayerViewProps
    {
        public Hand Hand { get; set; }

        public string NicknameOnPrefferedSeat { get; set; }

        public List<HandIdViewProps> Hands { get; set; }

        public ReplayerViewOptions Options { get; set; } = new ReplayerViewOptions();
    }
}
