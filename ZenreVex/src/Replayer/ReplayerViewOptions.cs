namespace ZenreVex.Replayer
{
    public class ReplayerViewOptions
    {
        /// <summary>
        /// The small replayer: the table without the navigation and the hand list.
        /// </summary>
        public bool IsMini { get; set; }

        /// <summary>
        /// The HUD is shown over the replayer's table.
        /// </summary>
        public bool ShowHud { get; set; }
    }
}
