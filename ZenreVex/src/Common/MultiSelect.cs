/*
 * Declares Prism composite presentation events announcing that an item was saved, created, deleted
 * or cloned, or that the selection in an items pool changed; a clone is announced with its source
 * and copy together.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    /// <summary>
    /// Only the saved event constrains its payload to MultiEntity; the other events accept any
    /// type.
    /// </summary>
    public class MultiEntitySaved<T> : CompositePresentationEvent<T> where T : MultiEntity
    {

    }

	public class MultiEntityCloned<T> : CompositePresentationEvent<MultiEntityClonedEventArgs<T>>
	{

	}

	public class MultiEntityCreated<T> : CompositePresentationEvent<T>
	{

	}

	public class MultiEntityDeleted<T> : CompositePresentationEvent<T>
    {

    }

	/// <summary>
	/// Payload for MultiEntityCloned, pairing the item copied with its copy.
	/// </summary>
	public class MultiEntityClonedEventArgs<T>
	{
		public T Source;
		public T Clon;

		public MultiEntityClonedEventArgs()
		{

		}

		public MultiEntityClonedEventArgs(T source, T clon)
		{
			this.Source = source;
			this.Clon = clon;
		}
	}

	public class SelectedItemChangedInItemsPool<T> : CompositePresentationEvent<T>
	{

	}
}
