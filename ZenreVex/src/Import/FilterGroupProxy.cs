using ZenreVex.Model;

namespace ZenreVex.Import
{
	/// <summary>
	/// A filter group with its filter prepared for checking hands.
	/// </summary>
	public class FilterGroupProxy
	{
		public FilterGroup FilterGroup;
		public int ShortId;
		public FilterCheckProxy FilterCheckProxy;
	}
}
