using System.Collections.Generic;

namespace ZenreVex.Model.Interfaces
{
	/// <summary>
	/// An object whose display depends on filters, referenced by id.
	/// </summary>
	public interface IHasDisplayFilters
	{
		IEnumerable<int> GetDisplayFiltersIds();
	}
}
