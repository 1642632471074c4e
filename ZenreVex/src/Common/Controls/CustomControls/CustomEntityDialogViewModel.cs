using System;
using Common;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// A report's own entity, kept with the report rather than saved on its own: the one picked
    /// in its dialog, or null when none is. SelectedEntityChanged tells each change.
    /// </summary>
    public class CustomEntityDialogViewModel<T> : ObservableObject where T : class
    {
        private T entity;
        private string entityName;

        public event Action<T> SelectedEntityChanged;

        public CustomEntityDialogViewModel(T entity)
        {
            this.entity = entity;
        }

        public T Entity
        {
            get { return entity; }
            set
            {
                if (entity == value)
                    return;

                entity = value;
                RaisePropertyChanged(nameof(Entity));
                SelectedEntityChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// What the entity is called in the dialog.
        /// </summary>
        public string EntityName
        {
            get { return entityName; }
            set
            {
                entityName = value;
                RaisePropertyChanged(nameof(EntityName));
            }
        }
    }
}
