using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	/// <summary>
	/// The loaded filters and filter groups statistics are built for, prepared for checking hands.
	/// A filter whose conditions hands are not checked for is logged and left out. The filters
	/// are prepared again when the loaded ones change or one is saved.
	/// </summary>
	public class PreparedFiltersRepository
	{
		private readonly object lockObject = new object();
		private List<Filter> preparedFilters;
		private List<FilterGroup> preparedFilterGroups;
		private FiltersGraph filtersGraph;
		private List<FilterGroupProxy> filterGroups;

		public PreparedFiltersRepository()
		{
			Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(OnFilterSaved);
		}

		/// <summary>
		/// A filter saved in the editor holds its edits in the loaded object, so the filters and
		/// groups are prepared again.
		/// </summary>
		private void OnFilterSaved(Filter filter)
		{
			lock (lockObject)
			{
				preparedFilters = null;
				preparedFilterGroups = null;
			}
		}

		/// <summary>
		/// The filters are the same for every game type: statistics are kept apart by the hand's
		/// game type option instead.
		/// </summary>
		public FiltersGraph GetFiltersGraphToImport(GameType gameType)
		{
			lock (lockObject)
			{
				var filters = Workflow.GetOrThrow<Repository<Filter>>().ListObjects;
				if (preparedFilters == null || !preparedFilters.SequenceEqual(filters))
				{
					preparedFilters = filters;
					filtersGraph = new FiltersGraphBuilder(filters.Where(IsSupported).ToList()).BuildGraph();
				}

				return filtersGraph;
			}
		}

		public List<FilterGroupProxy> GetFilterGroupsToImport(GameType gameType)
		{
			lock (lockObject)
			{
				var groups = Workflow.Get<Repository<FilterGroup>>()?.ListObjects ?? new List<FilterGroup>();
				if (preparedFilterGroups == null || !preparedFilterGroups.SequenceEqual(groups))
				{
					preparedFilterGroups = groups;
					var converter = new FilterGroupProxyConverter();
					filterGroups = groups.Select(converter.Convert).Where(x => x.FilterCheckProxy != null).ToList();
				}

				return filterGroups;
			}
		}

		public static bool IsSupported(Filter filter)
		{
			try
			{
				new FilterCheckProxyConverter().Convert(filter);
				return true;
			}
			catch (NotSupportedException ex)
			{
				LogSessions.Import?.LogException("in PreparedFiltersRepository, no statistics for filter " + filter.Name, ex);
				return false;
			}
		}
	}
}
