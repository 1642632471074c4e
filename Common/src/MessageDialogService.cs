using System;
using System.Windows;

namespace Common
{
    /// <summary>
    /// Message boxes, shown on the UI thread whichever thread asks, over the active window.
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        public void ShowOkDialog(string message)
        {
            OnUiThread(owner => owner == null ? MessageBox.Show(message) : MessageBox.Show(owner, message));
        }

        /// <summary>
        /// Without the cancel button the answer is Yes or No.
        /// </summary>
        public MessageBoxResult ShowYesNoCancelDialog(string message, bool isCancelVisible)
        {
            var buttons = isCancelVisible ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo;
            return OnUiThread(owner => owner == null
                ? MessageBox.Show(message, string.Empty, buttons)
                : MessageBox.Show(owner, message, string.Empty, buttons));
        }

        private static MessageBoxResult OnUiThread(Func<Window, MessageBoxResult> show)
        {
            var application = Application.Current;
            if (application == null)
                return show(null);

            return application.Dispatcher.Invoke(() => show(FileDialogs.ActiveWindow()));
        }
    }
}
