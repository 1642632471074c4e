using Common;
using ZenreVex.Model;

namespace ZenreVex.Import
{
	public class FilterCheckProxyConverter : IConverter<Filter, FilterCheckProxy>
	{
		/// <summary>
		/// Throws NotSupportedException for a filter setting a condition hands are not checked for.
		/// </summary>
		public FilterCheckProxy Convert(Filter filter)
		{
			var proxy = new FilterCheckProxy(filter);
			proxy.ThrowIfNotSupported();
			return proxy;
		}
	}
}
