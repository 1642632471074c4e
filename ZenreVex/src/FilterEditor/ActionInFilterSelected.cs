using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Published through Prism's event aggregator to carry the action that was selected.
	/// </summary>
	public class ActionInFilterSelected : CompositePresentationEvent<ActionInFilterViewModel> { }
}
