namespace Common
{
    /// <summary>
    /// View model of a model of type T: SetModel copies the model into the view model, GetModel
    /// writes the view model back into a model.
    /// </summary>
    public abstract class ViewModelBase<T>
    {
        public T Model { get; }

        public object Parent { get; }

        protected ViewModelBase(T model, bool setModel = true, object parent = null)
        {
            Model = model;
            Parent = parent;
            if (setModel && model != null)
                SetModel(model);
        }

        public abstract void SetModel(T model);

        public abstract T GetModel(T model);
    }
}
