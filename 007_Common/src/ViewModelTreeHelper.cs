namespace Common
{
    /// <summary>
    /// Walks up the view models a view model belongs to (IHasParent.Parent), leaving out the view
    /// model itself.
    /// </summary>
    public static class ViewModelTreeHelper
    {
        /// <summary>
        /// The nearest one of type T; null when there is none.
        /// </summary>
        public static T FindParent<T>(this object viewModel) where T : class
        {
            for (object parent = (viewModel as IHasParent)?.Parent; parent != null; parent = (parent as IHasParent)?.Parent)
                if (parent is T found)
                    return found;
            return null;
        }

        /// <summary>
        /// The farthest one of type T; null when there is none.
        /// </summary>
        public static T FindRootParent<T>(this object viewModel) where T : class
        {
            T root = null;
            for (object parent = (viewModel as IHasParent)?.Parent; parent != null; parent = (parent as IHasParent)?.Parent)
                if (parent is T found)
                    root = found;
            return root;
        }
    }
}
