namespace MaterialDalronexDesign
{
    using System.Windows.Controls;

    /// <summary>
    /// Button whose content is an icon image.
    /// </summary>
    public class ImageIcon : Button
    {
    }
}
