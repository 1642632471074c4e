using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// A view model that holds other view models: the ones it holds directly.
    /// </summary>
    public interface IParent
    {
        IEnumerable<object> GetChildren();
    }
}
