/*
 * Shows a mass-clone dialog for a list of integer filters and returns its result.
 */
using System.Collections.Generic;

namespace ZenreVex.PopupHudEditor
{
    public interface IMassCloneDialogService
    {
        MassCloneDialogResult ShowDialog(List<int> filters);
    }
}
