/*
 * Builds a ViewModelBase from a mass-clone dialog result, an untyped parent and a helper.
 */
using Common;
namespace ZenreVex.PopupHudEditor
{
    public interface IMassCloneable
    {
        ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper);
    }
}
