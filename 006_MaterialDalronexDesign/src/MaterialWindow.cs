namespace MaterialDalronexDesign
{
    using System.Windows;

    /// <summary>
    /// Base of the program's windows.
    /// </summary>
    public class MaterialWindow : Window
    {
    }
}
