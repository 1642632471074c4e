namespace ZenreVex.Import
{
    /// <summary>
    /// One hand history read from a text file.
    /// </summary>
    public class HhStrokes
    {
        public string Hh { get; }

        public HhStrokes(string hh)
        {
            Hh = hh;
        }
    }
}
