using System;

namespace Common
{
    /// <summary>
    /// Names the view model that edits a model class: [ViewModel(typeof(FolderViewModel))] on
    /// FolderModel.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ViewModelAttribute : Attribute
    {
        public ViewModelAttribute(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }
    }
}
