using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Published through Prism's event aggregator to carry the action row added to a street.
	/// </summary>
	public class ActionRowAdded : CompositePresentationEvent<ActionRowViewModel> { }
}
