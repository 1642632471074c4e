/*
 * A text box that selects all of its text whenever it gains keyboard focus. A click on an
 * unfocused box is caught in the preview phase, where it focuses the box and marks the event
 * handled. That stops the normal click handling from placing the caret and clearing the selection
 * that the focus handler has just made.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public class ClickSelectTextBox : TextBox
    {
        /// <summary>
        /// Both handlers also run for events already marked handled, so the text box's own
        /// handling cannot keep them from selecting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClickSelectTextBox()
        {
            AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(PreviewMouseLeftButtonDown), true);
            AddHandler(GotKeyboardFocusEvent, new RoutedEventHandler(GotKeyboardFocus), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked element is usually a part inside the text box's template, so the loop
            // walks up the visual tree to the nearest TextBox. A source that is not a UIElement
            // starts the walk at null, and nothing is done.
            DependencyObject originalSource = e.OriginalSource as UIElement;
            while (originalSource != null && !(originalSource is TextBox))
            {
                originalSource = VisualTreeHelper.GetParent(originalSource);
            }

            if (originalSource != null)
            {
                TextBox textBox = (TextBox) originalSource;
                // Once the box has focus, later clicks pass through, so the caret can be placed
                // inside text that is already focused.
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GotKeyboardFocus(object sender, RoutedEventArgs e)
        {
            // Focus events can come from child elements, so only a TextBox source has its text
            // selected.
            TextBox textBox = e.OriginalSource as TextBox;
            if (textBox != null)
            {
                textBox.SelectAll();
            }
        }
    }
}
