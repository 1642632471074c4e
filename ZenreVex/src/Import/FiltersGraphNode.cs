using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenreVex.Model;

namespace ZenreVex.Import
{
	/// <summary>
	/// A filter in the filters graph. A child's opportunity implies its parent's: children in
	/// ChildNodesOpp are checked when the parent gave the player an opportunity, children in
	/// ChildNodesCase only when the player also made the parent's case.
	/// </summary>
	public class FiltersGraphNode
	{
		public Filter Filter;
		public FiltersGraphNode ParentNode;
		public FilterCheckProxy FilterCheckProxy;
		public List<FiltersGraphNode> ChildNodesCase = new List<FiltersGraphNode>();
		public List<FiltersGraphNode> ChildNodesOpp = new List<FiltersGraphNode>();

		public FiltersGraphNode()
		{
		}

		public FiltersGraphNode(Filter filter, FiltersGraphNode parentNode, FilterCheckProxy filterCheckProxy)
		{
			Filter = filter;
			ParentNode = parentNode;
			FilterCheckProxy = filterCheckProxy;
		}

		public IEnumerable<FiltersGraphNode> ChildNodes => ChildNodesCase.Concat(ChildNodesOpp);

		public bool IsNodeFor(string filterName)
		{
			return Filter.Name == filterName;
		}

		/// <summary>
		/// Whether node is this node or below it.
		/// </summary>
		public bool Contains(FiltersGraphNode node)
		{
			return node != null && (node == this || ChildNodes.Any(x => x.Contains(node)));
		}

		public FiltersGraphNode FindNode(Filter filter)
		{
			return Filter == filter ? this : ChildNodes.Select(x => x.FindNode(filter)).FirstOrDefault(x => x != null);
		}

		public FiltersGraphNode FindNode(string filterName)
		{
			return IsNodeFor(filterName) ? this : ChildNodes.Select(x => x.FindNode(filterName)).FirstOrDefault(x => x != null);
		}

		/// <summary>
		/// One line per filter, indented by depth; branch tells whether a node hangs on its
		/// parent's case or opportunity.
		/// </summary>
		public void Print(StringBuilder sb, string indent, string branch)
		{
			sb.Append(indent).Append(branch).Append(Filter.Name).Append('\n');
			ChildNodesCase.ForEach(x => x.Print(sb, indent + "  ", "case: "));
			ChildNodesOpp.ForEach(x => x.Print(sb, indent + "  ", "opp: "));
		}
	}
}
