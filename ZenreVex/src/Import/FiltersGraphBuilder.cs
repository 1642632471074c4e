/*
 * Turns a flat filter list into trees of FiltersGraphNode, nesting each filter under an earlier
 * filter it is a subfilter of. The constructor caches subfilter relations and sorts a copy of the
 * list with them. BuildRoot and BuildChildTree then scan that order, nulling each filter they
 * claim so it is placed only once.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;

namespace ZenreVex.Import
{
	public class FiltersGraphBuilder
	{
		private readonly List<Filter> _own_filters;
		private readonly SubfiltersCache _subfiltersCache;

		public FiltersGraphBuilder(List<Filter> filters)
		{
			_subfiltersCache = new SubfiltersCache(filters);
			_own_filters = filters.ToList();
			_own_filters.Sort(new SubfilterComparer(_subfiltersCache));
		}

		public FiltersGraph BuildGraph()
		{
			// ToList runs the lazy BuildRoot. Nulling entries does not shrink the list, so
			// FiltersCount is the full sorted count.
			return new FiltersGraph
			{
				RootNodes = BuildRoot(_own_filters).ToList(),
				FiltersCount = _own_filters.Count
			};
		}

		private IEnumerable<FiltersGraphNode> BuildRoot(List<Filter> filters)
		{
			for (int i = 0; i < filters.Count; i++)
			{
				var filter = filters[i];

				if (filter == null)
					continue;

				var rootNode = new FiltersGraphNode(filter, null, new FilterCheckProxyConverter().Convert(filter));

				var subfilters = new List<Filter>();
				// Only later entries are checked. With sorted [A, B, C] and B, C both under A,
				// both go to A's subtree and are skipped as roots.
				for (int j = i + 1; j < filters.Count; j++)
				{
					var subfilter = filters[j];
					if (subfilter != null && _subfiltersCache.IsSubFilter(subfilter, filter))
					{
						subfilters.Add(subfilter);
						filters[j] = null;
					}
				}

				if (subfilters.Count > 0)
				{
					BuildChildTree(subfilters, rootNode);
				}

				yield return rootNode;
			}
		}

		private void BuildChildTree(List<Filter> filters, FiltersGraphNode parentNode)
		{
			for (int i = 0; i < filters.Count; i++)
			{
				var filter = filters[i];

				if (filter == null)
					continue;

				var currentNode = new FiltersGraphNode
				{
					Filter = filter,
					ParentNode = parentNode,
					FilterCheckProxy = new FilterCheckProxyConverter().Convert(filter)
				};
			
				// The cache decides which of the parent's two child lists gets the node.
				if (_subfiltersCache.RequiresHitCase(filter, parentNode.Filter))
				{
					parentNode.ChildNodesCase.Add(currentNode);
				}
				else
				{
					parentNode.ChildNodesOpp.Add(currentNode);
				}

				// This scan works like BuildRoot's but within this level. If C is also under B, C
				// moves from A's level into B's.
				var subfilters = new List<Filter>();
				for (int j = i + 1; j < filters.Count; j++)
				{
					var subfilter = filters[j];
					if (subfilter != null && _subfiltersCache.IsSubFilter(subfilter, filter))
					{
						subfilters.Add(subfilter);
						filters[j] = null;
	                }
                }

				if (subfilters.Count > 0)
				{
					BuildChildTree(subfilters, currentNode);
                }
			}
		}
	}
}
