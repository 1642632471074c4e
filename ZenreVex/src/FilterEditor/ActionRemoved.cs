using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Published through Prism's event aggregator to carry the action removed from a row.
	/// </summary>
	public class ActionRemoved : CompositePresentationEvent<ActionInFilterViewModel> { }
}
