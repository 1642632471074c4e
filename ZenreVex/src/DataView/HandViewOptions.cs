namespace ZenreVex.DataView
{
    /// <summary>
    /// Row options of a HandView that are not part of ConfigHandView.
    /// </summary>
    public class HandViewOptions
    {
        public bool DisplayDatePlayed { get; set; } = true;
    }
}
