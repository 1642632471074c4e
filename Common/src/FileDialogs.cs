using System;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// The system's file and folder choosers, shown on the UI thread whichever thread asks, over
    /// the active window.
    /// </summary>
    public class FileDialogs : IFileDialogs
    {
        public string ChooseDirectory(string initialDirectory = null)
        {
            return OnUiThread(() =>
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    if (initialDirectory != null)
                        dialog.SelectedPath = initialDirectory;

                    return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
                }
            });
        }

        public string[] ChooseFiles(bool multiselect, string filter)
        {
            return OnUiThread(() =>
            {
                var dialog = new OpenFileDialog { Multiselect = multiselect, Filter = filter };
                return dialog.ShowDialog(ActiveWindow()) == true ? dialog.FileNames : null;
            });
        }

        /// <summary>
        /// The application's active window, or its main window; null without either.
        /// </summary>
        internal static Window ActiveWindow()
        {
            var application = Application.Current;
            return application?.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? application?.MainWindow;
        }

        private static T OnUiThread<T>(Func<T> show)
        {
            var application = Application.Current;
            return application == null ? show() : application.Dispatcher.Invoke(show);
        }
    }
}
