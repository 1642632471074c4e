using System.Windows;

namespace Common
{
    /// <summary>
    /// Shows a message to the user and tells which button was pressed.
    /// </summary>
    public interface IMessageDialogService
    {
        void ShowOkDialog(string message);

        MessageBoxResult ShowYesNoCancelDialog(string message, bool isCancelVisible);
    }
}
