/*
 * Shows a view model in a modal, topmost dialog window and turns the outcome into a typed result.
 * The view model's DialogSuccess and DialogCanceled events store true or false in the DialogResult
 * attached property on the window and close it. After the blocking ShowDialog returns, that flag
 * decides whether the view model's DialogResult or null comes back. ShowOkCancelDialog wraps a
 * plain view model in an OK/Cancel view model and view, then goes through ShowDialog.
 */
using System.Windows;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public class DialogService
    {
        /// <summary>
        /// Attached property that holds the dialog outcome; it starts as null.
        /// </summary>
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.RegisterAttached("DialogResult", typeof(bool?), typeof(Window), new PropertyMetadata(null));

        public static bool? GetDialogResult(DependencyObject obj) => (bool?) obj.GetValue(DialogResultProperty);
        public static void SetDialogResult(DependencyObject obj, bool? value) => obj.SetValue(DialogResultProperty, value);

        public T ShowOkCancelDialog<T>(ViewModelBase<T> vm, FrameworkElement view = null, System.Action<Window> applyWndStyle = null)
            where T : class
        {
            // The default view shows the inner vm, not the wrapper; the wrapper reaches the view
            // only as DataContext, set in ShowDialog.
            return this.ShowDialog(new OkCancelDialogViewModel<T>(vm), view ?? new OkCancelDialogView(new System.Windows.Controls.ContentControl()
            {
                Content = vm
            }), applyWndStyle);
        }

        public T ShowDialog<T>(IDialogViewModel<T> viewModel, FrameworkElement view, System.Action<Window> applyWndStyle = null)
            where T : class
        {
            if (view == null && viewModel is OkCancelDialogViewModel<T>)
                view = new OkCancelDialogView(new System.Windows.Controls.ContentControl()
                {
                    Content = viewModel
                });
            // A DataContext the caller has already set is kept.
            if (view.DataContext == null)
                view.DataContext = viewModel;
            var wnd = new Window()
                {
                    Content = view,
                    Style = (Style) System.Windows.Application.Current.FindResource("WindowDialogStyle"),
                    ShowInTaskbar = false,
                    Topmost = true
                }
                .SetOpenInCenterMouse()
                .ToMoveWindowByLeftMouse(true);
            if (applyWndStyle != null)
                applyWndStyle(wnd);
            // Both handlers must be attached before the blocking ShowDialog call, or they would
            // not be in place while the window is open.
            viewModel.DialogCanceled += ()=>
            {
                DialogService.SetDialogResult(wnd, new bool?(false));
                wnd.Close();
            };
            viewModel.DialogSuccess += ()=>
            {
                DialogService.SetDialogResult(wnd, new bool?(true));
                wnd.Close();
            };
            wnd.ShowDialog();
            bool? dialogResult = GetDialogResult(wnd);
            // Only an explicit true returns the view model's result; false, or null when the
            // window was closed without either event, gives default(T), which is null because T is
            // a class.
            return !dialogResult.HasValue || !dialogResult.Value ? default (T) : viewModel.DialogResult;
        }
    }
}
