/*
 * Holds a forest of filter nodes and answers lookups across it. Each search walks the roots in
 * list order, asks each root's own FindNode, and returns the first node found or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenreVex.Model;

namespace ZenreVex.Import
{
	public class FiltersGraph
	{
		public List<FiltersGraphNode> RootNodes;
		public int FiltersCount;

		public FiltersGraphNode FirstNode => RootNodes?.FirstOrDefault();

		public bool IsRootNode(string filterName)
		{
			return RootNodes.Any(x => x.IsNodeFor(filterName));
		}

		/// <summary>
		/// Finds both filters anywhere in the forest, then asks filter1's node whether it contains
		/// filter2's node.
		/// </summary>
		public bool IsInSubnode(Filter filter1, Filter filter2)
		{
			return FindNode(filter1).Contains(FindNode(filter2));
		}

		public bool IsInSubnode(string filter1, string filter2)
		{
			return FindNode(filter1).Contains(FindNode(filter2));
		}

		/// <summary>
		/// Returns the root whose subtree holds the filter, not the matching node itself.
		/// </summary>
		public FiltersGraphNode FindRootNode(Filter filter)
		{
			foreach (var rootNode in RootNodes)
			{
				if (rootNode.FindNode(filter) != null)
				{
					return rootNode;
				}
			}

			return null;
		}

		public FiltersGraphNode FindNode(Filter filter)
		{
			foreach (var rootNode in RootNodes)
			{
				var node = rootNode.FindNode(filter);
				if (node != null)
				{
					return node;
				}
			}

			return null;
		}

		public FiltersGraphNode FindNode(string filterName)
		{
			foreach (var rootNode in RootNodes)
			{
				var node = rootNode.FindNode(filterName);
				if (node != null)
				{
					return node;
				}
			}

			return null;
		}

		public StringBuilder Print()
		{
			var sb = new StringBuilder();
			// The header counts only root nodes; each root then prints itself into the same
			// builder.
			sb.Append(string.Format("Total {0} root filters\n", RootNodes.Count));
			RootNodes.ForEach(x => x.Print(sb, null, null));
			return sb;
		}
	}
}
