namespace Common.Helpers
{
    /// <summary>
    /// Filters for the file choosers of IFileDialogs.
    /// </summary>
    public static class FileDialogHelper
    {
        public const string ImageFilter = "Images (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif";

        public const string HandHistoryFilter = "Hand histories (*.txt;*.xml)|*.txt;*.xml";
    }
}
