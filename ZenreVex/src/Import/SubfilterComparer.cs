using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.Import
{
	/// <summary>
	/// Orders filters so that a filter comes before its subfilters: by the place of the case
	/// action in the line, then by the line's length, then by id.
	/// </summary>
	public class SubfilterComparer : IComparer<Filter>
	{
		private readonly SubfiltersCache subfiltersCache;

		public SubfilterComparer(SubfiltersCache subfiltersCache)
		{
			this.subfiltersCache = subfiltersCache;
		}

		public int Compare(Filter x, Filter y)
		{
			int result = subfiltersCache.GetCaseIndex(x).CompareTo(subfiltersCache.GetCaseIndex(y));
			if (result == 0)
				result = subfiltersCache.GetLineLength(x).CompareTo(subfiltersCache.GetLineLength(y));
			return result != 0 ? result : x.Id.CompareTo(y.Id);
		}
	}
}
