using System.Collections.Generic;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// A window listing the given hands, moved with the left mouse button.
    /// </summary>
    public class HandListWindow : PopupWindow
    {
        public HandListWindow(List<HandViewProps> hands) : base(0, 0)
        {
            EnableRootScrollViewer = false;
            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            Content = HandListView.Create(hands);
            this.ToMoveWindowByLeftMouse();
        }
    }
}
