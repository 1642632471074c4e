using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Edits a value that is either the element's own or taken from a template. Value is the view
    /// model of the value in force: the template's while one is chosen, else the own one.
    /// </summary>
    public class TemplatableViewModel<T, TViewModel> : ViewModelBase<Templatable<T>>, ITemplatedEntityDialogObserver<T>
        where T : class
        where TViewModel : ViewModelBase<T>
    {
        private readonly Func<T, TViewModel> viewModelFactory;
        private readonly UndoRedoManager undoRedoManager;
        private Template<T> template;
        private TViewModel value;

        public event Action<TViewModel> ValueChanged;

        /// <summary>
        /// Throws InvalidOperationException when the model gives no value: no own value and no
        /// template with one.
        /// </summary>
        public TemplatableViewModel(Templatable<T> model, Func<T, TViewModel> viewModelFactory, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            this.viewModelFactory = viewModelFactory;
            this.undoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public override void SetModel(Templatable<T> model)
        {
            Template<T> chosenTemplate = model.TemplateId != 0 ? model.TemplateId.GetEntity<Template<T>>() : null;
            T modelValue = chosenTemplate?.Value ?? model.OwnValue;
            if (modelValue == null)
                throw new InvalidOperationException($"{typeof(T).Name} has neither an own value nor a template with one");

            Template = chosenTemplate;
            Value = viewModelFactory(modelValue);
        }

        /// <summary>
        /// A chosen template is stored by its id only; otherwise the value edited here is stored as
        /// the own value.
        /// </summary>
        public override Templatable<T> GetModel(Templatable<T> model)
        {
            model.TemplateId = template?.Id ?? 0;
            model.OwnValue = template == null ? Value.GetModel() : null;
            return model;
        }

        /// <summary>
        /// Null when there is nothing to store: neither a template nor a value.
        /// </summary>
        public Templatable<T> GetModelOrNull()
        {
            return template == null && Value == null ? null : GetModel();
        }

        public TViewModel Value
        {
            get { return value; }
            private set
            {
                this.value = value;
                RaisePropertyChanged(nameof(Value));
                ValueChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// The template in force; null when the value is the element's own.
        /// </summary>
        public Template<T> Template
        {
            get { return template; }
            private set
            {
                template = value;
                RaisePropertyChanged(nameof(Template));
                RaisePropertyChanged(nameof(IsTemplate));
            }
        }

        public bool IsTemplate => template != null;

        /// <summary>
        /// Sets the template when one is given, else the custom value; undo brings back what was set
        /// before.
        /// </summary>
        public void SetValuesUndoable(T customValue, Template<T> newTemplate)
        {
            SetModelUndoable(newTemplate != null
                ? new Templatable<T> { TemplateId = newTemplate.Id }
                : new Templatable<T>(customValue));
        }

        private void SetModelUndoable(Templatable<T> model)
        {
            Templatable<T> modelBuf = GetModel();
            undoRedoManager?.Push(x => x.SetModelUndoable(modelBuf), this, "TemplatableViewModel.SetModelUndoable");
            SetModel(model);
        }

        public void OnApplyCustomEntityExecute(T customValue)
        {
            SetValuesUndoable(customValue, null);
        }

        public void OnApplyTemplateExecute(Template<T> newTemplate)
        {
            SetValuesUndoable(null, newTemplate);
        }
    }
}
