/*
 * A Prism publish/subscribe event whose payload is an ActionRowViewModel.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
	public class ActionRowSelected : CompositePresentationEvent<ActionRowViewModel> { }
}
