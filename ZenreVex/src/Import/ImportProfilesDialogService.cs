namespace ZenreVex.Import
{
    /// <summary>
    /// Plain stand-in: the dialog that asks for the HUD profiles of the game types before an
    /// import is not part of the first commit, so there is never one to show and the import goes
    /// on.
    /// </summary>
    public static class ImportProfilesDialogService
    {
        public static bool ShowDialogIfRequired()
        {
            return true;
        }
    }
}
