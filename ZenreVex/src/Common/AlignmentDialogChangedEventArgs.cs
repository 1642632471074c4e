using System;
using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// The alignment the dialog's grid selection stands for when the change is reported.
    /// </summary>
    public class AlignmentDialogChangedEventArgs : EventArgs
    {
        public AlignmentDialogChangedEventArgs(VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment)
        {
            VerticalAlignment = verticalAlignment;
            HorizontalAlignment = horizontalAlignment;
        }

        public VerticalAlignment VerticalAlignment { get; }

        public HorizontalAlignment HorizontalAlignment { get; }
    }
}
