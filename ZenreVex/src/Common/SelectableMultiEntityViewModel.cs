using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// One entity of a type chosen by the user from the loaded ones through the search dialog
    /// (ISearchEntityService&lt;T&gt;); an optional one may be left unset.
    /// </summary>
    public class SelectableMultiEntityViewModel<T> : ObservableObject where T : MultiEntity
    {
        private T entity;

        public SelectableMultiEntityViewModel(T entity, bool isOptional = false)
        {
            this.entity = entity;
            IsOptional = isOptional;
        }

        public bool IsOptional { get; }

        public T Entity
        {
            get { return entity; }
            set
            {
                entity = value;
                RaisePropertyChanged(nameof(Entity));
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Name => entity?.Name;

        public ICommand SelectCommand => new RelayCommand(() =>
        {
            T chosen = Workflow.GetOrThrow<ISearchEntityService<T>>().SearchEntity(Name);
            if (chosen != null)
                Entity = chosen;
        });

        public ICommand ClearCommand => new RelayCommand(() => Entity = null, () => IsOptional);

        /// <summary>
        /// The chosen entity itself; null when none is chosen.
        /// </summary>
        public T GetModel()
        {
            return entity;
        }

        /// <summary>
        /// The chosen entity's id; 0 when none is chosen.
        /// </summary>
        public int GetId()
        {
            return entity?.Id ?? 0;
        }
    }
}
