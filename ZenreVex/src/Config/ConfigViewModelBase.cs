using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Base of the settings pages' view models: T is the settings file the page edits. SetModel
    /// copies the settings in, GetModel writes the edited values back.
    /// </summary>
    public abstract class ConfigViewModelBase<T> : ViewModelBase<T> where T : SingleFileObject<T>
    {
        protected ConfigViewModelBase(T model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }
    }
}
