namespace Common
{
    /// <summary>
    /// The program's file and folder choosers, reached through Workflow.Get&lt;IFileDialogs&gt;().
    /// Each returns null when the user cancels.
    /// </summary>
    public interface IFileDialogs
    {
        /// <summary>
        /// The folder the user picked; the chooser opens at initialDirectory when one is given.
        /// </summary>
        string ChooseDirectory(string initialDirectory = null);

        /// <summary>
        /// The files the user picked (one at most unless multiselect), among those the filter lets
        /// through, in the "Images|*.png;*.jpg" form of FileDialogHelper.
        /// </summary>
        string[] ChooseFiles(bool multiselect, string filter);
    }
}
