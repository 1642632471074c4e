using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Chooses the template of the drag preview from what is being dragged.
    /// </summary>
    public abstract class AdornerTemplateConverter
    {
        public abstract DataTemplate Convert(DragInfo dragInfo);
    }
}
