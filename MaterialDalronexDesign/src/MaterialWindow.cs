namespace MaterialDalronexDesign
{
    using System.Windows;

    /// <summary>
    /// Base of the program's windows.
    /// </summary>
    public class MaterialWindow : Window
    {
        /// <summary>
        /// What lies between a window's bounds and its content for its shadow; the windows draw no
        /// shadow outside their content, so nothing.
        /// </summary>
        public static readonly Thickness ShadowMarginShift;
    }
}
