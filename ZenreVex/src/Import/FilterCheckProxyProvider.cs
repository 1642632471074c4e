using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Import
{
	/// <summary>
	/// The prepared filters by filter id, each prepared once and again after it is saved.
	/// </summary>
	public class FilterCheckProxyProvider
	{
		private readonly Dictionary<int, FilterCheckProxy> proxies = new Dictionary<int, FilterCheckProxy>();

		public FilterCheckProxyProvider()
		{
			Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(OnFilterSaved);
		}

		private void OnFilterSaved(Filter filter)
		{
			lock (proxies)
				proxies.Remove(filter.Id);
		}

		/// <summary>
		/// Null when no loaded filter has this id or hands are not checked for one of its
		/// conditions.
		/// </summary>
		public FilterCheckProxy GetProxyReference(int filterId)
		{
			lock (proxies)
			{
				if (proxies.TryGetValue(filterId, out var proxy))
					return proxy;

				var filter = Workflow.GetOrThrow<Repository<Filter>>().GetById(filterId);
				try
				{
					proxy = filter == null ? null : new FilterCheckProxyConverter().Convert(filter);
				}
				catch (NotSupportedException ex)
				{
					LogSessions.Import?.LogException("in FilterCheckProxyProvider.GetProxyReference", ex);
				}

				proxies.Add(filterId, proxy);
				return proxy;
			}
		}
	}
}
