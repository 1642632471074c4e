using System;
using ProtoBuf;

namespace Common
{
    /// <summary>
    /// A view model whose model type its holder does not know: GetModelBase gives the model it
    /// edits, written back as ViewModelBase&lt;T&gt;.GetModel() does.
    /// </summary>
    public abstract class ViewModelBase : ObservableObject, IHasParent
    {
        /// <summary>
        /// The view model this one belongs to; an element moved to another one is given it.
        /// </summary>
        public object Parent { get; set; }

        public abstract object GetModelBase();
    }

    /// <summary>
    /// View model of a model of type T: SetModel copies the model into the view model, GetModel
    /// writes the view model back into a model.
    /// </summary>
    public abstract class ViewModelBase<T> : ViewModelBase
    {
        public T Model { get; set; }

        protected ViewModelBase(T model, bool setModel = true, object parent = null)
        {
            Model = model;
            Parent = parent;
            if (setModel && model != null)
                SetModel(model);
        }

        public abstract void SetModel(T model);

        public abstract T GetModel(T model);

        public override object GetModelBase()
        {
            return GetModel();
        }

        /// <summary>
        /// Writes the view model into a new model and returns it; Model itself is left as it was.
        /// The new model is a protobuf copy of Model, so the members this view model does not edit
        /// (an entity's Id, say) keep their values; without a Model it is a new T. A value type (a
        /// Rect, say) is copied as it is.
        /// </summary>
        public T GetModel()
        {
            T model = Model == null ? (T)Activator.CreateInstance(typeof(T), true) : typeof(T).IsValueType ? Model : Serializer.DeepClone(Model);
            return GetModel(model);
        }
    }
}
