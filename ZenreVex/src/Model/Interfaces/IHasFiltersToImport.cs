using System.Collections.Generic;

namespace ZenreVex.Model.Interfaces
{
	/// <summary>
	/// An object that refers to filters which must be imported along with it. The ids already
	/// imported are passed in, so an implementation can skip them.
	/// </summary>
	public interface IHasFiltersToImport
	{
		IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds);
	}
}
