using System.Collections.Generic;

namespace ZenreVex.Common
{
    /// <summary>
    /// A data context that drags several objects at once, so each drop target can take the one it
    /// accepts; an empty list means it cannot be dragged now.
    /// </summary>
    public interface IMultipleDragSource
    {
        List<object> GetDragDatas();
    }
}
