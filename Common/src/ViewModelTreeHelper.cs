using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Walks up the view models a view model belongs to (IHasParent.Parent), or down the ones it
    /// holds (IParent.GetChildren), leaving out the view model itself.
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

        /// <summary>
        /// All of them, the nearest first.
        /// </summary>
        public static IEnumerable<object> GetAllParents(this object viewModel)
        {
            for (object parent = (viewModel as IHasParent)?.Parent; parent != null; parent = (parent as IHasParent)?.Parent)
                yield return parent;
        }

        /// <summary>
        /// Every view model it holds, at any depth: each child followed by its own children.
        /// </summary>
        public static IEnumerable<object> GetAllChildren(this object viewModel)
        {
            var parent = viewModel as IParent;
            if (parent == null)
                yield break;

            foreach (object child in parent.GetChildren())
            {
                yield return child;
                foreach (object descendant in child.GetAllChildren())
                    yield return descendant;
            }
        }
    }
}
