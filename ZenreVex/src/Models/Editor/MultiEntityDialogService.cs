namespace ZenreVex.Models.Editor
{
    public partial class MultiEntityDialogService : IMultiEntityDialogService
    {
    }
}
