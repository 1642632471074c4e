/*
 * Presents a named MultiEntity for editing, searching and dragging. SetModel copies the name,
 * description and flags from the model while IsSettingModel is raised. The Name setter reads that
 * flag, so during loading it renames the matching repository entity without saving it, and on
 * later edits it renames and saves it. GetModel writes back only Name and Description.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class MultiEntityViewModel<T> : ViewModelBase<T>, ISearchableItem, IDragSource where T : MultiEntity
    {
        #region Fields

        /// <summary>
        /// True only inside SetModel; the Name setter reads it to skip saving while the view model
        /// is being filled.
        /// </summary>
        protected bool IsSettingModel;

        private bool _isBase;

        private bool _isEditingBlocked;

        private string _name;

        private string _description;

        private bool _hitsSearchCriteria;

        private int _searchPriority;

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MultiEntityViewModel(T model) : base(model)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(T model)
        {
            IsSettingModel = true;

            // A model without a name gets one generated from the type name; for a T named Theme
            // this gives "New Theme".
            Name = model.Name ?? ("New " + typeof(T).Name);
            Description = model.Description;
            IsBase = model.IsBase;
            // Editing is blocked only for locked models that are either hidden in the editor or
            // belong to a pack that has not been purchased; an unlocked model is never blocked.
            IsEditingBlocked = model.IsLocked && (model.IsHiddenInEditor || !LicenseProvider.IsPackPurchased(model.PackId));

            IsSettingModel = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override T GetModel(T model)
        {
            model.Name = Name;
            model.Description = Description;
            return model;
        }

        #region Properties

        public bool IsBase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isBase; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isBase = value; }
        }

        public bool IsEditingBlocked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isEditingBlocked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isEditingBlocked = value; }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A blank or whitespace name is dropped silently and the previous name stays; an
                // equal name is a no-op and raises no notification.
                if (string.IsNullOrWhiteSpace(value)) return;
                if (_name == value) return;

                // The first assignment, while _name is still null, only stores the value. Later
                // assignments also rename the repository entity that has the model's Id, and they
                // change nothing there if no entity has that Id.
                if (_name != null)
                {
                    var item = Workflow.Get<Repository<T>>().GetById(Model.Id);

                    if (item != null)
                    {
                        item.Name = value;

                        // Saving happens only for edits made after loading; during SetModel the
                        // repository copy is renamed but not saved.
                        if (!IsSettingModel) item.SaveEntity();
                    }
                }

                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _description; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public string SearchableText { [MethodImpl(MethodImplOptions.NoInlining)] get { return Name; } }

        public bool HitsSearchCriteria
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hitsSearchCriteria; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Raises a notification only when the value actually flips.
                if (_hitsSearchCriteria == value) return;

                _hitsSearchCriteria = value;
                RaisePropertyChanged(nameof(HitsSearchCriteria));
            }
        }

        public int SearchPriority
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _searchPriority; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _searchPriority = value; }
        }

        #endregion

        /// <summary>
        /// The entity itself is dragged, e.g. from the editor's left panel onto a cell.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetDragData()
        {
            return Model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Name;
        }
    }
}
