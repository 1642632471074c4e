using System.Windows;

namespace ZenreVex.Common
{
    public static class DragEventArgsExtensions
    {
        /// <summary>
        /// The dragged value of type T from the DragInfo the drag carries (see DragInfo.GetData);
        /// the default of T when the drag carries no DragInfo.
        /// </summary>
        public static T GetDragData<T>(this DragEventArgs e)
        {
            var dragInfo = e.Data.GetData(typeof(DragInfo)) as DragInfo;
            return dragInfo == null ? default(T) : dragInfo.GetData<T>();
        }
    }
}
