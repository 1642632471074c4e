using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Published through Prism's event aggregator to carry the action added to a row.
	/// </summary>
	public class ActionAdded : CompositePresentationEvent<ActionInFilterViewModel> { }
}
